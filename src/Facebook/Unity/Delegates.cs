/*
 * Callback signatures for typed IResult results, Unity visibility changes and initialization.
 */
namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void InitDelegate();
}
