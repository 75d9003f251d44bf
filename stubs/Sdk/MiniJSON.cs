// Stand-in for the MiniJSON helper: the game only imports its namespace.
namespace MiniJSON
{
    internal static class Json { }
}
