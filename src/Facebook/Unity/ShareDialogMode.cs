/*
 * Share dialog modes; AUTOMATIC is declared first, so it is the default value.
 */
namespace Facebook.Unity
{
    public enum ShareDialogMode
    {
        AUTOMATIC,
        NATIVE,
        WEB,
        FEED
    }
}
