/*
 * Contract exposing two plain EventHandler events for listeners to attach to.
 */
using System;

namespace NorbeRex.SharedResources.Interfaces
{
    public interface IPublisher
    {
		event EventHandler Updated;
		event EventHandler Refreshed;
    }
}
