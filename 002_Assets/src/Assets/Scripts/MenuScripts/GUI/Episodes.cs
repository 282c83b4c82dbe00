/*
 * Holds an inspector-edited array of episode entries, each with a name, a description, an icon
 * texture path and a questlog string; Update does nothing.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class EpisodesClass
{
	public string name = "Episode X";

	public string description = "Episode Description";

	public string iconTexturePath = string.Empty;

	public string unlockWithQuestlog = string.Empty;
}

[Serializable]
public class Episodes : MonoBehaviour
{
	public EpisodesClass[] theEpisodes;

	public virtual void Update()
	{
	}
}
