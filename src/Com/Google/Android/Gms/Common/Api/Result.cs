namespace Com.Google.Android.Gms.Common.Api {

/// <summary>
/// <para>Used to report the result of an API call.</para>
/// </summary>
public interface Result
{
    /// <summary>
    /// Returns the status describing how the API call ended.
    /// </summary>
    global::Com.Google.Android.Gms.Common.Api.Status getStatus();
}
}
