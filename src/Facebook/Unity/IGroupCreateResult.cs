/*
 * Result carrying a GroupId string on top of the IResult members.
 */
namespace Facebook.Unity
{
    public interface IGroupCreateResult : IResult
    {
        string GroupId { get; }
    }
}
