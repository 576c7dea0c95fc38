/*
 * Contract with one parameterless, void Update method for implementers to supply.
 */
namespace NorbeRex.SharedResources.Interfaces
{
    public interface ISubscriber
    {
        void Update();
    }
}
