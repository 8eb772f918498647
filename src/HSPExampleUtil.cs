/// <summary>
/// Formats SDK results and values as labelled text lines for the example screens. For null input it
/// returns an empty string, so callers can append the output without checking.
/// </summary>
public class HSPExampleUtil
{
    public static string GetDisplayHSPResult( HSPResult result )
    {
        if( result != null )
        {
            // Code and detail code use the x format and print in lowercase hexadecimal, so 255
            // shows as ff.
            return string.Format( ">>>> Result\n[Code] : {0:x}\n[DetailCode] : {1:x}\n[Message] : {2}\n\n", result.GetCode(), result.GetDetailCode(), result.GetDetail() );
        }

        return string.Empty;
    }

    public static string GetDisplayCallbackResult( string name, object value, bool isChild = false )
    {
        if( value != null )
        {
            if( isChild == true )
            {
                // isChild indents the line with a tab. For example, ("Member No", 42) without
                // isChild gives "[Member No] : 42" followed by a newline.
                return string.Format( "\t[{0}] : {1}\n", name, value.ToString() );
            }
            else
            {
                return string.Format( "[{0}] : {1}\n", name, value.ToString() );
            }
        }

        return string.Empty;
    }

    public static string GetDisplayConfiguration()
    {
        string configInfoString = ">>>> Configuration\n";
        configInfoString += string.Format( "[Log level] : {0}\n", HSPConfiguration.LogLevel );
        configInfoString += string.Format( "[Launching zone] : {0}\n", HSPConfiguration.LaunchingZone );
        configInfoString += string.Format( "[Launching address] : {0}\n", HSPConfiguration.LaunchingAddress );
        configInfoString += string.Format( "[Market code] : {0}\n", HSPConfiguration.MarketCode );

        return configInfoString;
    }
}
