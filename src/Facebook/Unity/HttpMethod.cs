/*
 * HTTP verbs available for requests: GET, POST and DELETE only.
 */
namespace Facebook.Unity
{
    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }
}
