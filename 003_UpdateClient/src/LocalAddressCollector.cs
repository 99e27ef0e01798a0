/*
 * Gathers the IPv4 unicast addresses and subnet masks of the machine's network adapters into a
 * list. It then answers lookups that join, with "|", the masks recorded for a given address, each
 * mask preceded by Ref.prefix. The constructor is private, so instances come only from Discover.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Collections;
using System.Text;

public class AddressMaskPair : object
{
    IPAddress _address;
    IPAddress _mask;
    [NonSerialized]
    internal string note;
    public IPAddress Address
    {
        get { return _address; }
        private set { _address = value; }
    }
    public IPAddress Mask
    {
        get { return _mask; }
        private set { _mask = value; }
    }
    public AddressMaskPair()
    {
        Address = null;
        Mask = null;
    }
    public AddressMaskPair(IPAddress address, IPAddress mask)
    {
        Address = address;
        Mask = mask;
    }
}
public class LocalAddressCollector : object
{
    ArrayList data;
    [NonSerialized]
    internal string label;
    private LocalAddressCollector(ArrayList data)
    {
        this.data = data;
    }
    /// <summary>
    /// Each adapter and each address is read inside its own try block, so one that throws is
    /// skipped and the rest still count. If enumerating adapters fails, the result keeps whatever
    /// was gathered so far, possibly nothing.
    /// </summary>
    public static LocalAddressCollector Discover()
    {
        ArrayList arrList = new ArrayList(10);
        try
        {
            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();

            if (adapters != null && adapters.Length > 0)
            {
                for (int i = 0; i < adapters.Length; i++)
                { // Loop adapters
                    NetworkInterface adapter = adapters[i];
                    try
                    {
                        foreach (UnicastIPAddressInformation addrInfo in adapter.GetIPProperties().UnicastAddresses)
                        { // Loop IP addresses 
                            try
                            {
                                // Only IPv4 entries are kept, so IPv6 addresses are skipped.
                                if (addrInfo.Address.AddressFamily == AddressFamily.InterNetwork)
                                {
                                    // Found an IPv4 address
                                    AddressMaskPair ip = new AddressMaskPair(addrInfo.Address, addrInfo.IPv4Mask);
                                    // Add to list
                                    arrList.Add(ip);
                                }
                            }
                            catch { }
                        }
                    }
                    catch { }
                }
            }
        }
        catch{}
        return new LocalAddressCollector(arrList);
    }
    public string FormatAddresses(IPAddress address)
    {
        string output = null;
        StringBuilder builder = new StringBuilder();

        if (address != null)
        {
            foreach (AddressMaskPair option in data)
            {
                // object.Equals compares IPAddress values, so a separately built address with the
                // same bytes matches. An address listed twice yields its mask twice.
                if (object.Equals(option.Address, address))
                {
                    builder.AppendFormat(Ref.prefix + "{0}|", option.Mask.ToString());
                }
            }
        }
        output = builder.ToString();
        // Drops the trailing "|". For example, two matches give
        // "Ref.prefix+mask1|Ref.prefix+mask2". A null address or no match returns null, not an
        // empty string.
        if (output.Length > 0)
            output = output.Substring(0, output.Length - 1);
        else
            output = null;
        return output;
    }
}
