/*
 * Result type adding an AccessToken to the common IResult members.
 */
namespace Facebook.Unity
{
    public interface IAccessTokenRefreshResult : IResult
    {
        AccessToken AccessToken { get; }
    }
}
