/// <summary>
/// Defined both here and in ZalvaZo.Portable.Component, and the two are separate types.
/// </summary>
public delegate void TabChangedHandler(int TabClickOrder, string TabClickTxt);

public delegate void TxtChangedHandler(string ThisText);

namespace ZalvaZo.Portable.AllDb
{
    /// <summary>
    /// Carries the new wait state.
    /// </summary>
    public delegate void WaitChangedHandler(bool _Wait);
}

namespace ZalvaZo.Portable.Component
{
    public delegate void TabChangedHandler(int TabClickOrder, string TabClickTxt);
}
