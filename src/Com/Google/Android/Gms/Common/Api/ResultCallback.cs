namespace Com.Google.Android.Gms.Common.Api {

/// <summary>
/// <para>Interface for a callback that will be invoked when a result is completed.</para>
/// </summary>
public interface ResultCallback<R> where R : global::Com.Google.Android.Gms.Common.Api.Result
{
    /// <summary>
    /// Receives the completed result, typed as R so no cast is needed.
    /// </summary>
    void onResult(R result);
}
}
