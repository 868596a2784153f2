// Stand-in for System.Printing.PageOrientation: the Windows print system (ReachFramework /
// System.Printing) is not on Mono. Only the members the designer uses are here.
namespace System.Printing
{
    public enum PageOrientation
    {
        Unknown = 0,
        Landscape = 1,
        Portrait = 2,
        ReverseLandscape = 3,
        ReversePortrait = 4
    }
}
