namespace GoogleMobileAds.Api {

/// <summary>
/// <para>The ad position used when placing an ad in a view.</para>
/// </summary>
    public enum AdPosition
    {
/// <summary>
/// <para>The ad position represents the top of the screen.</para>
/// </summary>
        Top,
/// <summary>
/// <para>The ad position represents the bottom of the screen.</para>
/// </summary>
        Bottom,
/// <summary>
/// <para>The ad position represents the top left of the screen.</para>
/// </summary>
        TopLeft,
/// <summary>
/// <para>The ad position represents the top right of the screen.</para>
/// </summary>
        TopRight,
/// <summary>
/// <para>The ad position represents the bottom left of the screen.</para>
/// </summary>
        BottomLeft,
/// <summary>
/// <para>The ad position represents the bottom right of the screen.</para>
/// </summary>
        BottomRight
    }

}
