/*
 * Plays a cutscene MovieTexture on a renderer and loads the next scene when it ends or is skipped.
 * Start puts theMovieTexture on the renderer's material, and the first Update calls Startup to
 * play it. Each Update advances levelTime, checks for an end and handles key skips. Nothing can
 * mark the movie finished during the first 2 seconds, which gives playback time to start. Once
 * movieFinished is set, trackThisObject is null and levelToLoad is not empty, levelToLoad is
 * loaded.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class PlayMovie : MonoBehaviour
{
    public bool ignoreUserControl;

    public Renderer desktopMovieRenderer;

    public AudioSource desktopMovieSound;

    public bool movieFinished;

    public GameObject trackThisObject;

    public string levelToLoad;

    public bool guiDebug;

    private string guiString;

    private bool startup;

    /// <summary>
    /// Seconds of scaled game time since the component began updating. The end and skip tests all
    /// wait until it passes 2.
    /// </summary>
    public float levelTime;

    public MovieTexture theMovieTexture;

    public virtual void Start()
    {
        if (this.desktopMovieRenderer != null)
        {
            this.desktopMovieRenderer.material.mainTexture = this.theMovieTexture;
        }
    }

    /// <summary>
    /// Expects the material's main texture to be a MovieTexture, since it is cast to one before
    /// playing.
    /// </summary>
    public virtual void Startup()
    {
        if (this.desktopMovieRenderer != null && this.desktopMovieRenderer.material.mainTexture != null)
        {
            MonoBehaviour.print("Desktop: Playing Movie and Audio ..");
            this.guiString = "Desktop: Playing Movie and Audio ..";
            MovieTexture desktopMovieTexture;
            desktopMovieTexture = (MovieTexture)this.desktopMovieRenderer.material.mainTexture;
            desktopMovieTexture.Play();
        }
    }

    /// <summary>
    /// After 2 seconds, any of three cases ends the movie: the sound exists but has stopped,
    /// theMovieTexture exists but has stopped, or there is no sound reference. For example, at
    /// levelTime 2.5 with desktopMovieSound null, the third case sets movieFinished. movieFinished
    /// is never cleared here.
    /// </summary>
    public virtual void checkMovieIsFinished()
    {
        if (this.theMovieTexture == null)
        {
            UnityEngine.Debug.Log("ERROR: movieTexture is null!");
        }
        if (!(this.levelTime <= 2f) && this.desktopMovieSound != null && !this.desktopMovieSound.isPlaying)
        {
            this.movieFinished = true;
            MonoBehaviour.print("Movie Finished ..  (SOUND WAS NULL OR SOUND WASNT PLAYING)");
            this.guiString = "Movie Finished ..";
        }
        if (!(this.levelTime <= 2f) && this.theMovieTexture != null && !this.theMovieTexture.isPlaying)
        {
            this.movieFinished = true;
            MonoBehaviour.print("Movie Finished .. (MOVIE WAS NULL OR MOVIE WASNT PLAYING)");
            this.guiString = "Movie Finished ..";
        }
        if (!(this.levelTime <= 2f) && this.desktopMovieSound == null)
        {
            MonoBehaviour.print("No Desktop Movie Sound Reference .. Skipping Movie ..");
            this.guiString = "No Desktop Movie Sound Reference .. Skipping Movie ..";
            this.movieFinished = true;
        }
    }

    public virtual void Update()
    {
        this.levelTime += UnityEngine.Time.deltaTime;
        this.checkMovieIsFinished();
        // Any key skips the movie after the 2-second grace unless ignoreUserControl is set, and
        // the sound stops at once.
        if (!(this.levelTime <= 2f) && !this.movieFinished && !this.ignoreUserControl && UnityEngine.Input.anyKeyDown)
        {
            if (this.desktopMovieSound != null)
            {
                this.desktopMovieSound.Stop();
            }
            MonoBehaviour.print("Key Pressed ..");
            this.guiString = "Key Pressed ..";
            this.movieFinished = true;
        }
        // movieFinished stays set, so the load is requested on every Update until the scene
        // changes.
        if (this.movieFinished && this.trackThisObject == null && this.levelToLoad != string.Empty)
        {
            MonoBehaviour.print(RuntimeServices.op_Addition("Loading Level: ", this.levelToLoad));
            this.guiString = RuntimeServices.op_Addition("Loading Level: ", this.levelToLoad);
            Application.LoadLevel(this.levelToLoad);
        }
        // Startup runs once, on the first Update, after Start has assigned the texture.
        if (!this.startup)
        {
            this.Startup();
            this.startup = true;
        }
    }

    public virtual void OnGUI()
    {
        this.guiInfo();
    }

    /// <summary>
    /// Debug overlay shown only when guiDebug is set. It expects desktopMovieRenderer to be
    /// assigned and its main texture to be a MovieTexture.
    /// </summary>
    public virtual void guiInfo()
    {
        if (this.guiDebug)
        {
            MovieTexture desktopMovieTexture;
            desktopMovieTexture = (MovieTexture)this.desktopMovieRenderer.material.mainTexture;
            GUILayout.Label(this.guiString, new GUILayoutOption[]
            {});
            GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("RendererName: ", this.desktopMovieRenderer.name), "   AudioName: "), this.desktopMovieSound != null ? this.desktopMovieSound.name : string.Empty), new GUILayoutOption[]
            {});
            GUILayout.Label(RuntimeServices.op_Addition("Time: ", this.levelTime.ToString()), new GUILayoutOption[]
            {});
            GUILayout.Label(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.desktopMovieSound != null ? this.desktopMovieSound.name : string.Empty, " audio is playing = "), this.desktopMovieSound != null && this.desktopMovieSound.isPlaying), new GUILayoutOption[]
            {});
            GUILayout.Label(RuntimeServices.op_Addition("DesktopMovie Is Playing: ", desktopMovieTexture.isPlaying), new GUILayoutOption[]
            {});
            GUILayout.Label(RuntimeServices.op_Addition("movieFinished: ", this.movieFinished), new GUILayoutOption[]
            {});
        }
    }
}
