// Stands in for BestHTTP's extensions namespace: nothing in the build calls it, but a first-commit file imports BestHTTP.
namespace BestHTTP.Extensions
{
	public static class Extensions
	{
	}
}
