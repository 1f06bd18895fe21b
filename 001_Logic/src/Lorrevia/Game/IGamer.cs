/*
 * A gamer as the boards show one: display name and unique id.
 */
namespace Lorrevia.Game
{
    public interface IGamer
    {
        string Gamertag { get; }

        string UniqueId { get; }
    }
}
