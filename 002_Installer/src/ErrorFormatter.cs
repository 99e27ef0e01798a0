/// <summary>
/// Maps a numeric result code to a message and decides whether a result should be retried.
/// FormatError chooses the message from the code, and for code 2 from its flags; every message
/// comes from Logger.Decode with the same key. ShouldRetry shares no state with FormatError.
/// </summary>
public class ErrorFormatter {
 [System.NonSerialized]
 internal string Description;
 public static string FormatError(uint code) {
  // Passes a null state with useState false, so code 2 yields the message chosen when alternate is
  // false.
  return FormatError(code, default(bool?), false, false);
 }
 public static string FormatError(uint code, bool? state, bool useState, bool alternate) {
  int key = 17;
  switch (code) {
   case 0u:
    return Logger.Decode("", key);
   case 1u:
    return Logger.Decode("", key);
   case 2u:
    // For code 2, useState outranks alternate; with it set, only state == false picks the first
    // message, while true and null both pick the second.
    if (useState) {
     if (state == false) {
      return Logger.Decode("", key);
     }
     return Logger.Decode("", key);
    }
    if (alternate) {
     return Logger.Decode("", key);
    }
    return Logger.Decode("", key);
   case 3u:
    return Logger.Decode("", key);
   case 5u:
    return Logger.Decode("", key);
   case 10u:
    return Logger.Decode("", key);
   case 1073u:
    return Logger.Decode("", key);
   case 1602u:
    return Logger.Decode("", key);
   case 1603u:
    return Logger.Decode("", key);
   case 1618u:
    return Logger.Decode("", key);
   case 1625u:
    return Logger.Decode("", key);
   case 1633u:
    return Logger.Decode("", key);
   case 1638u:
    return Logger.Decode("", key);
   case 1641u:
    return Logger.Decode("", key);
   case 1925u:
    return Logger.Decode("", key);
   case 3010u:
    return Logger.Decode("", key);
   case 5100u:
    return Logger.Decode("", key);
   case 9009u:
    return Logger.Decode("", key);
   case 14001u:
    return Logger.Decode("", key);
   case 0xC000007Au:
    return Logger.Decode("", key);
   case 0xC000007Bu:
    return Logger.Decode("", key);
   case 0xC0000135u:
    return Logger.Decode("", key);
   case 0xC0000138u:
    return Logger.Decode("", key);
   case 0xC0000139u:
    return Logger.Decode("", key);
   case 0xC0000142u:
    return Logger.Decode("", key);
   case 0xC0000374u:
    return Logger.Decode("", key);
   case 0xC0000409u:
    return Logger.Decode("", key);
   case 0xC0150002u:
    return Logger.Decode("", key);
   case 0xC015000Fu:
    return Logger.Decode("", key);
   case 0xC0150010u:
    return Logger.Decode("", key);
   case 0xCFFFFFFFu:
    return Logger.Decode("", key);
   default:
    // An unlisted code such as 42 yields the decoded prefix, then "42", then the decoded suffix.
    return (Logger.Decode("", key) + code.ToString() + Logger.Decode("", key));
  }
 }
 public static bool ShouldRetry(uint code, bool retryMissing, bool acceptMissing, bool stopOnFatal) {
  if (code == 0u) {
   return false;
  }
  // Code 2 retries when retryMissing is set, even if acceptMissing is also set. With neither flag
  // set, it falls through and retries.
  if (code == 2u) {
   if (retryMissing) {
    return true;
   }
   if (acceptMissing) {
    return false;
   }
  }
  if (stopOnFatal && (code == 1603u || code == 1638u || code == 5100u)) {
   return false;
  }
  // These two codes never retry, whatever the flags are.
  if (code == 1641u || code == 3010u) {
   return false;
  }
  return true;
 }
}
