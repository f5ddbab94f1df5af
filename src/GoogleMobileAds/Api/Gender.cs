namespace GoogleMobileAds.Api {

/// <summary>
/// <para>The gender description used when targeting an ad request.</para>
/// </summary>
    public enum Gender
    {
/// <summary>
/// <para>Target ad request to unknown gender (default).</para>
/// </summary>
        Unknown = 0,
/// <summary>
/// <para>Target ad request to males.</para>
/// </summary>
        Male = 1,
/// <summary>
/// <para>Target ad request to females.</para>
/// </summary>
        Female = 2
    }

}
