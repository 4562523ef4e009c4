/// <summary>
/// Wraps an InternetReachabilityVerifier. IsConnected is true only when the verifier's status is
/// NetVerified, so pending and error states count as offline. Start hooks a handler that reads
/// lastError when the status changes to Error.
/// </summary>
public class IRVManager : Singleton<IRVManager>
{
    public InternetReachabilityVerifier irv;

    protected IRVManager()
    {

    }       //  protection

    public bool IsConnected()
    {
        if (irv.status == InternetReachabilityVerifier.Status.NetVerified)
        {
            return true;
        }

        return false;
    }

    void Start()
    {
        irv.statusChangedDelegate += netStatusChanged;
    }

    void netStatusChanged(InternetReachabilityVerifier.Status newStatus)
    {
        if (newStatus == InternetReachabilityVerifier.Status.Error)
        {
            string error = irv.lastError;
            if (error.Contains("no crossdomain.xml"))
            {
            }
        }
    }
}
