// Stand-in for the Facebook SDK's namespace: MainMenu imports Facebook.Unity and calls nothing in
// it, so the namespace is all there is.
namespace Facebook.Unity
{
}
