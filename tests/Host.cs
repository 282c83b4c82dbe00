using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts from an empty scene, as the host does when a level loads.
public abstract class Host
{
	/// <summary>
	/// The loop and its records are shared, so tests run one at a time.
	/// </summary>
	protected Host() { PlayerLoop.Reset(); }

	protected static T Add<T>(string name) where T : Component
	{
		return (T)new GameObject(name).AddComponent(typeof(T));
	}
}
