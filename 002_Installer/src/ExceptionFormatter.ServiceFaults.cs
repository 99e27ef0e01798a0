using System;
using System.Linq;
using System.Net.Security;
using System.ServiceModel;
using System.ServiceModel.Security;
using System.Text;

/// <summary>
/// Обёртка для обработки ошибок Client
/// </summary>
public static partial class ExceptionFormatter
{
    /// <summary>
    /// Обработка исключения, как, например, из-за недоступности провайдера(сервиса) с выводом пояснения
    /// </summary>
    /// <param name="ex">Возникшее Исключение</param>
    /// <param name="addInfo">любой вспомогательный текст для писема (например "Error at Request")</param>
    /// <param name="typeShowingInfo">Уровень информации при выводе стека</param>
    /// <returns>информация из исключения</returns>
    public static string Gist(
        EndpointNotFoundException ex, 
        string addInfo,                        
        DetailLevel typeShowingInfo)
    {
        var strBuilder = new StringBuilder();

        strBuilder.AppendLine(addInfo);

        try
        {
            if(ex            != null)
            {
                if(!string.IsNullOrEmpty(ex.Message)) strBuilder.AppendLine($"{nameof(ex.Message)}: {ex.Message}");
                else strBuilder.AppendLine($"{nameof(ex.Message)}:");
                strBuilder.AppendLine($"{nameof(ex.TargetSite)}: {ex.TargetSite                   }");

                if(ex.Data       != null)
                if(ex.Data.Count  > 0)
                {
                    strBuilder.AppendLine(nameof(ex.Data) + ":");
                    foreach(System.Collections.DictionaryEntry de in ex.Data)
                    {
                        strBuilder.AppendFormat("   Key: {0}   Value: {1}", de.Key, de.Value);
                        strBuilder.AppendLine();
                    }
                }

                if(typeShowingInfo == DetailLevel.Detailed) AppendStackTrace(ref strBuilder, ex.StackTrace, typeShowingInfo);

                strBuilder.Append(FormatInnerException(ex.InnerException));
            }
            else strBuilder.AppendLine("Exception is null");
        }
        catch(Exception ex_) { strBuilder.AppendLine(addInfo + ex_.Message); }

        return strBuilder.ToString();
    }

    /// <summary>
    /// Обработка исключения FaultException (которая есть следствие ошибки вызова сервиса) с аргументом по умолчанию typeShowingInfo == DetailLevel.Detailed
    /// </summary>
    /// <param name="ex">Возникшее Исключение</param>
    /// <param name="addInfo">любой вспомогательный текст для писема (например "Error at Request")</param>
    /// <returns>информация из исключения</returns>
    public static string Gist(FaultException ex, string addInfo) => Gist(ex, addInfo, DetailLevel.Detailed);

    /// <summary>
    /// Обработка исключения FaultException (которая есть следствие ошибки вызова сервиса)
    /// </summary>
    /// <param name="ex">Возникшее Исключение</param>
    /// <param name="addInfo">любой вспомогательный текст для писема (например "Error at Request")</param>
    /// <param name="typeShowingInfo">Уровень информации при выводе стека</param>
    /// <returns>информация из исключения</returns>
    public static string Gist(
        FaultException ex, 
        string addInfo,
        DetailLevel typeShowingInfo)
    {
        var strBuilder = new StringBuilder();

        strBuilder.AppendLine(addInfo);

        try
        {
            if(ex            != null)
            {
                if(!string.IsNullOrEmpty(ex.Message)) strBuilder.AppendLine($"{nameof(ex.Message)}: {ex.Message}");
                else strBuilder.AppendLine($"{nameof(ex.Message)}:");

                if(ex.Action != null) strBuilder.AppendLine($"{nameof(ex.Action)}: {ex.Action}");

                if(ex.Code != null)
                {
                    strBuilder.AppendLine($"  {nameof(ex.Code)}: ");
                    strBuilder.AppendLine($"    {nameof(ex.Code.IsReceiverFault)}: {ex.Code.IsReceiverFault}");
                    strBuilder.AppendLine($"    {nameof(ex.Code.IsSenderFault)}: {ex.Code.IsSenderFault  }");
                    if(ex.Code.Name       != null) strBuilder.AppendLine($"    {nameof(ex.Code.Name       )}: {ex.Code.Name       }");
                    if(ex.Code.Namespace  != null) strBuilder.AppendLine($"    {nameof(ex.Code.Namespace  )}: {ex.Code.Namespace  }");

                    if(ex.Code.SubCode != null)
                    {
                        strBuilder.AppendLine("    SubCode: ");
                        strBuilder.AppendLine($"      {nameof(ex.Code.SubCode.IsReceiverFault) }: {ex.Code.SubCode.IsReceiverFault.ToString()}");
                        strBuilder.AppendLine($"      {nameof(ex.Code.SubCode.IsSenderFault)   }: {ex.Code.SubCode.IsSenderFault  .ToString()}");
                        if(ex.Code.SubCode.Name      != null) strBuilder.AppendLine($"      {nameof(ex.Code.SubCode.Name)      }: {ex.Code.SubCode.Name  }");
                    }
                }

                strBuilder.AppendLine($"{nameof(ex.TargetSite)}: {ex.TargetSite                   }");

                if(ex.Data       != null)
                if(ex.Data.Count  > 0)
                {
                    strBuilder.AppendLine(nameof(ex.Data) + ":");
                    foreach(System.Collections.DictionaryEntry de in ex.Data)
                    {
                        strBuilder.AppendFormat("   Key: {0}   Value: {1}", de.Key, de.Value);
                        strBuilder.AppendLine();
                    }
                }

                if(ex.Message != null && ex.Reason != null)
                if(!(string.Compare(ex.Message, ex.Reason.ToString(), true) == 0))
                 strBuilder.AppendLine($"Reason: {ex.Reason}");

                if(typeShowingInfo == DetailLevel.Detailed)
                AppendStackTrace(ref strBuilder, ex.StackTrace, typeShowingInfo);

                strBuilder.Append(FormatInnerException(ex.InnerException));
            }
            else strBuilder.AppendLine("Exception is null");
        }
        catch(Exception ex_) { strBuilder.AppendLine(addInfo + ex_.Message); }

        return strBuilder.ToString();
    }

    /// <summary>
    /// Обработка исключения MessageSecurityException, как, например, из-за недоступности провайдера(сервиса) с выводом пояснения с аргументом по умолчанию typeShowingInfo == DetailLevel.Detailed
    /// </summary>
    /// <param name="ex">Возникшее Исключение</param>
    /// <param name="addInfo">любой вспомогательный текст для писема (например "Error at Request")</param>
    /// <returns>информация из исключения</returns>
    public static string Gist(MessageSecurityException ex, string addInfo) => Gist(ex, addInfo, DetailLevel.Detailed);

    /// <summary>
    /// Обработка исключения MessageSecurityException, как, например, из-за недоступности провайдера(сервиса) с выводом пояснения
    /// </summary>
    /// <param name="ex">Возникшее Исключение</param>
    /// <param name="addInfo">любой вспомогательный текст для писема (например "Error at Request")</param>
    /// <param name="typeShowingInfo">Уровень информации при выводе стека</param>
    /// <returns>информация из исключения</returns>
    public static string Gist(
        MessageSecurityException ex, 
        string addInfo,                        
        DetailLevel typeShowingInfo)
    {
        var strBuilder = new StringBuilder();

        strBuilder.AppendLine(addInfo);

        try
        {
            if(ex            != null)
            {
                if(!string.IsNullOrEmpty(ex.Message)) strBuilder.AppendLine($"{nameof(ex.Message)}: {ex.Message}");
                else strBuilder.AppendLine($"{nameof(ex.Message)}:");
                strBuilder.AppendLine($"{nameof(ex.TargetSite)}: {ex.TargetSite                   }");

                if(ex.Data       != null)
                if(ex.Data.Count  > 0)
                {
                    strBuilder.AppendLine(nameof(ex.Data) + ":");
                    foreach(System.Collections.DictionaryEntry de in ex.Data)
                    {
                        strBuilder.AppendFormat("   Key: {0}   Value: {1}", de.Key, de.Value);
                        strBuilder.AppendLine();
                    }
                }

                if(typeShowingInfo == DetailLevel.Detailed) AppendStackTrace(ref strBuilder, ex.StackTrace, typeShowingInfo);

                strBuilder.Append(FormatInnerException(ex.InnerException));
            }
            else strBuilder.AppendLine("Exception is null");
        }
        catch(Exception ex_) { strBuilder.AppendLine(addInfo + ex_.Message); }

        return strBuilder.ToString();
    }
}
