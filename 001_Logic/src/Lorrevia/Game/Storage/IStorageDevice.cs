/*
 * The storage picked for a player, tied to the signed-in gamer.
 */
namespace Lorrevia.Game.Storage
{
    public interface IStorageDevice
    {
        ISignedInGamer Gamer { get; }
    }
}
