// The start: does the host's part only. It builds one level's scene in code from the game's own scripts,
// runs the frame loop for some simulated seconds with scripted input, and prints what changes.
using System;
using UnityEngine;

static class Program
{
	static void Main()
	{
		PlayerLoop.Reset();
		Build();
		string before = "";
		for (int frame = 1; frame <= 30 * 6; frame++)
		{
			Script(frame);
			PlayerLoop.Frame(1 / 30f);
			string now = State();
			if (now != before) Console.WriteLine("t=" + Time.time.ToString("F2") + "s  " + now);
			before = now;
		}
		foreach (string error in PlayerLoop.errors) Console.WriteLine("error: " + error);
	}

	static void Build()
	{
		new GameObject("Player").AddComponent(typeof(Kunai));
		DoorOpen door = (DoorOpen)new GameObject("Gate").AddComponent(typeof(DoorOpen));
		door.moveOffset = new Vector3(0, 3, 0);
		DoorController opener = (DoorController)new GameObject("Gate Switch").AddComponent(typeof(DoorController));
		opener.openTheseDoors = new[] { "Gate" };
	}

	// What the player does, frame by frame.
	static void Script(int frame)
	{
		if (frame == 30) ThrowKunai();
	}

	static void ThrowKunai()
	{
		TimeToDie kunai = (TimeToDie)new GameObject("Kunai").AddComponent(typeof(TimeToDie));
		kunai.timeToDie = 1;
		((Kunai)GameObject.Find("Player").GetComponent(typeof(Kunai))).isThrowingKunai = true;
	}

	static string State()
	{
		GameObject kunai = GameObject.Find("Kunai");
		float gate = GameObject.Find("Gate").transform.position.y;
		return "gate " + (gate <= 0 ? "closed" : gate >= 3 ? "open" : "opening")
			+ "  kunai " + (kunai != null ? "flying" : "none")
			+ "  throwing=" + ((Kunai)GameObject.Find("Player").GetComponent(typeof(Kunai))).isThrowingKunai;
	}
}
