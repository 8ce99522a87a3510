/*
 * Share result carrying a PostId string on top of the IResult members.
 */
namespace Facebook.Unity
{
    public interface IShareResult : IResult
    {
        string PostId { get; }
    }
}
