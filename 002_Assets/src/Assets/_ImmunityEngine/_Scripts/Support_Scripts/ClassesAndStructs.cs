/*
 * Defines serializable settings containers for builds, languages, device debugging, game-time
 * factors, purchases, social options and notifications, plus a data-driven action system.
 * ImmunityActions bundles what to create, activate, trigger, change in the UI, destroy, play and
 * free. RunImmunityActions carries these out against the scene in that fixed order, mostly finding
 * objects by name with GameObject.Find. ImmunityTimedAction is meant to be called repeatedly with
 * the same ImmunityTimedAction instance. Its countdown, start flag and remaining repeats live
 * inside that instance's options, and it calls RunImmunityActions each time the countdown runs
 * out.
 */
using System;
using UnityEngine;


[System.Serializable]
public class ImmunityEngineBuild
{
    public bool setBuildTemplate;
    public bool usingAds;
    public Publishers publisher;
    public bool usingLocalizations;
    public LanguageEnabler languages;
    /// <summary>
    /// Unity stores inspector values under this exact field name, so renaming it drops values
    /// already saved for it.
    /// </summary>
    public DebugLanguage useLanugage = DebugLanguage.AutoDetect;
    public bool thisBuildIsForHD;
    public bool thisBuildIsForDesktops;
    public bool thisBuildIsForAndroid;
}
[System.Serializable]
public class LanguageEnabler
{
    /// <summary>
    /// English is the only language enabled by default; every other flag starts false.
    /// </summary>
    public bool english = true;
    public bool chinese;
    public bool korean;
    public bool japanese;
    public bool german;
    public bool french;
    public bool spanish;
}

[System.Serializable]
public class ImmunityEngineDebugDevices
{
    public bool debugForIPad;
    public bool debugForIPhone4;
    public bool debugForIPhone3;
    public bool forceUseKeboard;
}

[System.Serializable]
public class ImmunityEngineGameTime
{
    public float standardTime;
    public float timeReductionForOlderDevices;
    public float timeReductionForIPad;

    /// <summary>
    /// Defaults are set in the constructor: 0.95 standard, 0.8 for older devices, 0.87 for iPad.
    /// Values stored by Unity's serializer overwrite them after construction.
    /// </summary>
    public ImmunityEngineGameTime()
    {
        standardTime = 0.95f;
        timeReductionForOlderDevices = 0.8f;
        timeReductionForIPad = 0.87f;
    }
}
[System.Serializable]
public class ImmunityEnginePurchases
{
    public bool useSandbox;
    public string currentKey = string.Empty;
    public IAP_Button aipButton;
    public LevelSelectTransitions levelBuyButton;
}
[System.Serializable]
public class ImmunityEngineSocial
{
    public bool allowSocialNetworkingOnThisLevel;
}

[System.Serializable]
public class ImmunityEngineNotifications
{
    public bool isActive;
    public float check = 3;

    string prefabPath = "Prefabs/Engine Stuff/Unlock Notification";
    /// <summary>
    /// Virtual so a derived type can return another prefab path. prefabPath is private, so Unity
    /// does not serialize it and the base always returns the fixed string.
    /// </summary>
    public virtual string getPrefabPath()
    {
        return prefabPath;
    }

}

//What an action does when it runs: carried out by ImmunityClasses.RunImmunityActions below.
[System.Serializable]
public class ImmunityActions
{
    /// <summary>
    /// RunImmunityActions sets this to true as its first step, before any other work, and nothing
    /// here resets it.
    /// </summary>
    public bool triggered;
    /// <summary>
    /// Each entry supplies the prefab (createObject) and optionally a placement transform or the
    /// name of an object to place at. Entries with no prefab are skipped.
    /// </summary>
    public DS_ObjectCreation[] create;
    public ImmunityActionsActivation activation;
    public ImmunityActionsTriggers triggers;
    public ImmunityActionsUI UI;
    public ImmunityActionsDestroy destroy;
    public ImmunityActionsAudio audio;
    public ImmunityActionsEngine engine;
}
[System.Serializable]
public class ImmunityActionsActivation
{
    public ImmunityActionsActivation_gameObjects[] gameObjects;
    public ImmunityActionsActivation_findAndActivate[] findAndActivate;
    /// <summary>
    /// Each string names a parent object. Its direct children that carry a CoinCollider are
    /// switched on.
    /// </summary>
    public string[] activateCoinGroup;
}
[System.Serializable]
public class ImmunityActionsActivation_gameObjects
{
    /// <summary>
    /// The @ prefix lets the C# keyword "object" serve as a field name.
    /// </summary>
    public GameObject @object;
    public bool activate;
}
[System.Serializable]
public class ImmunityActionsActivation_findAndActivate
{
    public string find;
    public bool activate;
}
[System.Serializable]
public class ImmunityActionsTriggers
{
    public ImmunityActionsTriggers_findAndTrigger[] findDistanceTriggers;
    public ImmunityActionsTriggers_findDoor[] findDoors;
    public ImmunityActionsTriggers_findEmitter[] findEmitters;
}
[System.Serializable]
public class ImmunityActionsTriggers_findAndTrigger
{
    /// <summary>
    /// Entries left empty are skipped by RunImmunityActions, as are the empty-string defaults of
    /// the door and emitter entries below.
    /// </summary>
    public string findDistanceTrigger = string.Empty;
    public bool trigger;
}
[System.Serializable]
public class ImmunityActionsTriggers_findDoor
{
    public string findDoor = string.Empty;
    public bool open;
}
[System.Serializable]
public class ImmunityActionsTriggers_findEmitter
{
    public string findEmitter = string.Empty;
    public bool emit;
}
[System.Serializable]
public class ImmunityActionsUI
{
    public bool modifyInterface;
    public bool showJump;
    public bool showAttack;
    public bool showKunai;
    public bool showSpecial;
    public bool forceShowUI;
    public bool resetLocations;
}
[System.Serializable]
public class ImmunityActionsDestroy
{
    public GameObject[] gameObjects;
    public string[] findAndDestroy;
}
[System.Serializable]
public class ImmunityActionsAudio
{
    public string loadSound = string.Empty;
    /// <summary>
    /// Volume and pitch are applied to the calling object's AudioSource, or passed on to
    /// GlobalAudioSFX when there is none.
    /// </summary>
    public float volume = 1;
    public float pitch = 1;
}
[System.Serializable]
public class ImmunityActionsEngine
{
    /// <summary>
    /// When true, RunImmunityActions instantiates the "App Garbage Collect" prefab from Resources.
    /// </summary>
    public bool freeUnusedAssets;
}

//Actions run every X seconds, up to repeatLimit times (-1: no limit): carried out by ImmunityClasses.ImmunityTimedAction below.
[System.Serializable]
public class ImmunityTimedAction
{
    public bool useTimedActions;
    public ImmunityTimedActionOptions options;
    public ImmunityActions actions;
}
[System.Serializable]
public class ImmunityTimedActionOptions
{
    /// <summary>
    /// -1 repeats without limit, and a positive value counts down once per run. 0, or any negative
    /// other than -1, stops all further runs.
    /// </summary>
    public int repeatLimit = -1;
    public float everyXSeconds;
    /// <summary>
    /// When false, the first run waits a full everyXSeconds. When true, the countdown starts from
    /// its stored value, 0 by default, so the first run happens on the first call.
    /// </summary>
    public bool runAtFirstUpdate;
    /// <summary>
    /// countdown and startFlag are runtime state written by ImmunityTimedAction. Because they are
    /// serialized fields, stored values carry over into a fresh run.
    /// </summary>
    public float countdown;
    public bool startFlag;
}

[System.Serializable]
public class ImmunityClasses : MonoBehaviour
{

    //===========================================================================================================

    public static void RunImmunityActions(ImmunityActions actions, Transform callingObject)
    {
        // A null bundle does nothing. Otherwise every section runs, and each sub-object with its
        // arrays (create, activation, triggers, UI, destroy, audio, engine) is read without a null
        // check, so all must be non-null.
        if (actions == null)
        {
            return;
        }
        actions.triggered = true;

        //create objects -------------------------
        if (actions.create.Length > 0)
        {
            for (int i = 0; i < actions.create.Length; i++)
            {
                if (actions.create[i].createObject != null)
                {
                    Transform instancePosition = null;
                    if (callingObject != null) instancePosition = callingObject;
                    // Later sources win: the calling object, then createLocation, then an object
                    // found by name. If none supplies a transform, instancePosition stays null and
                    // reading its position throws.
                    if (actions.create[i].createLocation != null) instancePosition = actions.create[i].createLocation;
                    // A UnityEngine.Object converts to bool as "exists", so this checks that the
                    // named object was found before looking it up a second time.
                    if (GameObject.Find(actions.create[i].findGameObjectLocation)) instancePosition = GameObject.Find(actions.create[i].findGameObjectLocation).transform;

                    GameObject created = (GameObject)Instantiate(actions.create[i].createObject, instancePosition.position, instancePosition.rotation);
                }

            }
        }

        //Activate objects  ----------------------------
        if (actions.activation.gameObjects.Length > 0) //activate actual game objects
        {
            foreach (ImmunityActionsActivation_gameObjects element in actions.activation.gameObjects)
            {
                if (element.@object != null)
                {
                    // SetActiveRecursively applies the same active state to the object and all its
                    // descendants.
                    element.@object.SetActiveRecursively(element.activate);
                }
            }

        }
        if (actions.activation.findAndActivate.Length > 0) //find game objects by name and activate
        {

            foreach (ImmunityActionsActivation_findAndActivate element in actions.activation.findAndActivate)
            {
                if (GameObject.Find(element.find) != null)
                {
                    GameObject found = GameObject.Find(element.find);
                    found.SetActiveRecursively(element.activate);
                }
            }

        }
        if (actions.activation.activateCoinGroup.Length > 0) //activate group of coins from parent name in editor
        {
            foreach (String element in actions.activation.activateCoinGroup)
            {
                // Iterating a Transform visits only its immediate children, so coins nested deeper
                // under the group are not switched on.
                if (element != String.Empty)
                    if (GameObject.Find(element) != null)
                    {
                        GameObject found = GameObject.Find(element);
                        found.SetActiveRecursively(true);

                        foreach (Transform child in found.transform)
                        {
                            if ((CoinCollider)child.gameObject.GetComponent(typeof(CoinCollider)))
                            {
                                CoinCollider childCoin = (CoinCollider)child.gameObject.GetComponent(typeof(CoinCollider));
                                childCoin.isActive = true;
                            }
                        }
                    }

            }
        }



        //Do triggering on objects -------------------------------------
        if (actions.triggers.findDistanceTriggers.Length > 0)
        {

            foreach (ImmunityActionsTriggers_findAndTrigger element in actions.triggers.findDistanceTriggers)
            {
                if (element.findDistanceTrigger != string.Empty)
                {
                    if (GameObject.Find(element.findDistanceTrigger) != null)
                    {
                        GameObject found = GameObject.Find(element.findDistanceTrigger);
                        DistanceTrigger scriptFound = null;
                        if ((DistanceTrigger)found.GetComponent(typeof(DistanceTrigger))) scriptFound = (DistanceTrigger)found.GetComponent(typeof(DistanceTrigger));
                        // The flag is assigned rather than only set, so an entry with trigger
                        // false clears a trigger that was already set.
                        if (scriptFound != null) scriptFound.triggered = element.trigger;
                    }
                }
            }

        }
        if (actions.triggers.findDoors.Length > 0)
        {

            foreach (ImmunityActionsTriggers_findDoor element in actions.triggers.findDoors)
            {
                if (element.findDoor != string.Empty)
                {
                    if (GameObject.Find(element.findDoor) != null)
                    {
                        GameObject found = GameObject.Find(element.findDoor);
                        DoorOpen scriptFound = null;
                        if ((DoorOpen)found.GetComponent(typeof(DoorOpen))) scriptFound = (DoorOpen)found.GetComponent(typeof(DoorOpen));
                        // Like the trigger flag above, openDoor is overwritten with the entry's
                        // value, so the same list can close doors too.
                        if (scriptFound != null) scriptFound.openDoor = element.open;
                    }
                }
            }

        }
        if (actions.triggers.findEmitters.Length > 0)
        {

            foreach (ImmunityActionsTriggers_findEmitter element in actions.triggers.findEmitters)
            {
                if (element.findEmitter != string.Empty)
                {
                    if (GameObject.Find(element.findEmitter) != null)
                    {
                        GameObject found = GameObject.Find(element.findEmitter);
                        ParticleEmitter emitter = null;
                        if ((ParticleEmitter)found.GetComponent(typeof(ParticleEmitter))) emitter = (ParticleEmitter)found.GetComponent(typeof(ParticleEmitter));
                        // Only the emit flag changes; the emitter's other settings stay as they
                        // were.
                        if (emitter != null) emitter.emit = element.emit;
                    }
                }
            }

        }




        //Modify UI ----------------------------------------
        if (actions.UI.modifyInterface == true)
        {
            // This message reads callingObject's name, so callingObject must be non-null whenever
            // the hider is missing.
            if (GameObject.Find("Interface Hider") == null) print("NOTE: RunImmunityActions - Skipping UI mods because 'Interface Hider' cant be found. Action called from (" + callingObject.gameObject.name + ")");
            else
            {
                InterfaceHider interfaceHider = (InterfaceHider)GameObject.Find("Interface Hider").GetComponent(typeof(InterfaceHider));
                interfaceHider.showJump = actions.UI.showJump;
                interfaceHider.showAttack = actions.UI.showAttack;
                interfaceHider.showKunai = actions.UI.showKunai;
                interfaceHider.showSpecial = actions.UI.showSpecial;
                interfaceHider.forceShowUI = actions.UI.forceShowUI;
            }
            // This sits outside the else branch, so control locations reset even when "Interface
            // Hider" is missing. An object named "HandlerButton" must exist, because its lookup is
            // not checked.
            if (actions.UI.resetLocations == true)
            {
                ControlButtonsHandler handlerScript = (ControlButtonsHandler)GameObject.Find("HandlerButton").GetComponent(typeof(ControlButtonsHandler));
                handlerScript.ResetLocationsWithoutSave();
            }
        }







        //Destroy game Objects  --------------------------
        if (actions.destroy.gameObjects.Length > 0)
        {
            // Unity's Destroy is deferred to the end of the frame, so these objects still exist
            // for the remaining sections of this call.
            foreach (GameObject destroying in actions.destroy.gameObjects)
            {
                if (destroying != null)
                    Destroy(destroying);
            }

        }
        if (actions.destroy.findAndDestroy.Length > 0)
        {

            foreach (String findAndKill in actions.destroy.findAndDestroy)
            {
                // GameObject.Find returns one match, so each name destroys only the first object
                // found with it.
                if (GameObject.Find(findAndKill) != null)
                {
                    GameObject find = GameObject.Find(findAndKill);
                    Destroy(find);
                }
            }

        }






        //sounds -----------------------------------------
        if (actions.audio.loadSound != string.Empty)
            if ((AudioSource)callingObject.GetComponent(typeof(AudioSource))) //local sound
            {
                // Reached only when the calling object has an AudioSource. Without one, the same
                // path, volume and pitch go to GlobalAudioSFX.LoadAndPlaySound. Either way
                // callingObject must be non-null when loadSound is set.
                AudioSource callingAudio = (AudioSource)callingObject.GetComponent(typeof(AudioSource));
                if (callingAudio != null)
                {
                    // The path is resolved relative to a Resources folder, and the loaded clip
                    // replaces whatever the source held before playing.
                    callingAudio.clip = (AudioClip)Resources.Load(actions.audio.loadSound);
                    callingAudio.volume = actions.audio.volume;
                    callingAudio.pitch = actions.audio.pitch;
                    callingAudio.Play();
                }
            }
            else GlobalAudioSFX.LoadAndPlaySound(actions.audio.loadSound, actions.audio.volume, actions.audio.pitch); //global sound


        //engine --------------------------------------
        if (actions.engine.freeUnusedAssets)
        {
            GameObject assetFreer = (GameObject)Resources.Load("Prefabs/Engine Stuff/App Garbage Collect");
            GameObject freeing = (GameObject)Instantiate(assetFreer);
        }
    }





    //Runs all Update() Actions -8----------------------------
    public static void ImmunityTimedAction(ImmunityTimedAction timed, Transform callingObject)
    {

        // Example: everyXSeconds 2, runAtFirstUpdate false, repeatLimit 3. The first call sets
        // countdown to 2. Later calls subtract frame time until it drops to 0 or below, and the
        // next call then runs the actions, leaving limit 2 and countdown 2. After the third run
        // the limit is 0 and no further runs happen.
        if (timed.useTimedActions == true)
        {
            if (timed.options.repeatLimit == -1 || timed.options.repeatLimit > 0)
            {
                if (timed.options.startFlag == false)
                {
                    // The start flag makes this setup happen once per instance.
                    if (timed.options.runAtFirstUpdate == false) timed.options.countdown = timed.options.everyXSeconds;
                    timed.options.startFlag = true;
                }
                if (timed.options.countdown > 0)
                {
                    // The call on which countdown crosses zero only subtracts, so the actions run
                    // one call later. Any overshoot is lost when the countdown is refilled.
                    timed.options.countdown -= Time.deltaTime;
                }
                else if (timed.options.countdown <= 0)
                {

                    RunImmunityActions(timed.actions, callingObject);
                    // Only positive limits are decremented, so -1 stays unlimited.
                    if (timed.options.repeatLimit > 0) timed.options.repeatLimit -= 1;
                    // Once the limit reaches 0 the countdown is not refilled, but the limit check
                    // above stops every later call before it gets here.
                    if (timed.options.repeatLimit == -1 || timed.options.repeatLimit > 0) timed.options.countdown = timed.options.everyXSeconds;
                }
            }
        }


    }

}
