// Replacement for DOTween (DG.Tweening) and EasyTouch (HedgehogTeam.EasyTouch): the game imports
// these namespaces but uses nothing in them, so each holds only an empty internal class.
namespace DG.Tweening
{
    internal class Unused { }
}

namespace HedgehogTeam.EasyTouch
{
    internal class Unused { }
}
