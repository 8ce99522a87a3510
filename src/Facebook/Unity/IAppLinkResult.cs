/*
 * Result carrying a link URL, a target URL, a ref string and an extras dictionary.
 */
using System.Collections.Generic;

namespace Facebook.Unity
{
    public interface IAppLinkResult : IResult
    {
        string Url { get; }

        string TargetUrl { get; }

        string Ref { get; }

        IDictionary<string, object> Extras { get; }
    }
}
