/*
 * Shows a timed on-screen notice. After a start delay it plays a sound once, fades a GUITexture
 * and its GUIText in, holds for secsToDisplay, fades them out and destroys its own GameObject.
 * Start caches the sibling GUITexture and AudioSource and the ImmunityEngine on the object named
 * "Engine", then hides both parts. Update then moves the step field from 0 to 3. The engine gets
 * SetNotification(true) while the notice fades in and SetNotification(false) just before the
 * object is destroyed.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Notification : MonoBehaviour
{
    private GUITexture theGUI;

    private AudioSource theSound;

    public GUIText theText;

    public string theStringLineA;

    public string theStringLineB;

    public string theStringLineC;

    public string theStringLineD;

    public float startAfterXsecs = 1f;

    public float secsToDisplay = 2f;

    /// <summary>
    /// Phase of Update: 0 fading in, 1 holding, 2 fading out, 3 finishing. The phase checks are
    /// separate ifs, so a phase set in one block is also handled in the same frame.
    /// </summary>
    private int step;

    /// <summary>
    /// Backdrop alpha, from 0 to 0.5. Text alpha is always twice this, so the text is fully opaque
    /// when the backdrop reaches half.
    /// </summary>
    private float opacity;

    private bool playSound;

    private float createdAt;

    private ImmunityEngine theImmunityEngine;

    public virtual void Start()
    {
        this.createdAt = UnityEngine.Time.time;
        this.theGUI = (GUITexture)this.GetComponent(typeof(GUITexture));
        this.theSound = (AudioSource)this.GetComponent(typeof(AudioSource));
        this.theImmunityEngine = (ImmunityEngine)GameObject.Find("Engine").GetComponent(typeof(ImmunityEngine));
        this.theText.material.color = new Color(0.4f, 0.4f, 0.4f, 1f);
        // A line counts as blank only when it equals string.Empty, so a null B, C or D takes the
        // joined path. Once any of them is set, all four lines are joined with newlines and blank
        // ones are kept. For example, with only A and C set the result is A, an empty line, C and
        // a trailing newline.
        if (this.theStringLineB == string.Empty && this.theStringLineC == string.Empty && this.theStringLineD == string.Empty)
        {
            this.theText.text = this.theStringLineA;
        }
        else
        {
            this.theText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.theStringLineA, "\n"), this.theStringLineB), "\n"), this.theStringLineC), "\n"), this.theStringLineD);
        }
        { Color guiColor = this.theGUI.color; guiColor.a = 0f; this.theGUI.color = guiColor; }
        { Color textColor = this.theText.material.color; textColor.a = 0f; this.theText.material.color = textColor; }
    }

    public virtual void Update()
    {
        // Time.time is scaled game time, so nothing happens until more than startAfterXsecs
        // (default 1) has passed since Start.
        if (!(UnityEngine.Time.time - this.createdAt <= this.startAfterXsecs))
        {
            // playSound latches, so the sound starts once and not on every frame.
            if (!this.playSound)
            {
                this.playSound = true;
                this.theSound.Play();
            }
            // The text is rebuilt every frame, so line fields changed after Start still show up.
            if (this.theStringLineB == string.Empty && this.theStringLineC == string.Empty && this.theStringLineD == string.Empty)
            {
                this.theText.text = this.theStringLineA;
            }
            else
            {
                this.theText.text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(this.theStringLineA, "\n"), this.theStringLineB), "\n"), this.theStringLineC), "\n"), this.theStringLineD);
            }
            if (this.step == 0)
            {
                ImmunityEngine.pauseGame = false;
                this.theImmunityEngine.SetNotification(true);
                if (!(this.opacity >= 0.5f))
                {
                    // At deltaTime/2 per frame the opacity rises by 0.5 per second, so reaching
                    // 0.5 takes about one second. With the defaults the object lives about 1 + 1 +
                    // 2 + 1 = 5 seconds.
                    this.opacity += UnityEngine.Time.deltaTime / 2f;
                    { Color guiColor = this.theGUI.color; guiColor.a = this.opacity; this.theGUI.color = guiColor; }
                    { Color textColor = this.theText.material.color; textColor.a = this.opacity * 2f; this.theText.material.color = textColor; }
                }
                else
                {
                    // Alphas are snapped to exactly 0.5 and 1 because the last increment can
                    // overshoot.
                    this.step = 1;
                    { Color guiColor = this.theGUI.color; guiColor.a = 0.5f; this.theGUI.color = guiColor; }
                    { Color textColor = this.theText.material.color; textColor.a = 1f; this.theText.material.color = textColor; }
                }
            }
            if (this.step == 1)
            {
                if (!(this.secsToDisplay <= 0f))
                {
                    this.secsToDisplay -= UnityEngine.Time.deltaTime;
                }
                else
                {
                    this.step = 2;
                    // secsToDisplay is used up as a countdown, so after this point it no longer
                    // holds the configured hold time.
                    this.secsToDisplay = 0f;
                }
            }
            if (this.step == 2)
            {
                if (!(this.opacity <= 0f))
                {
                    // Fades out at the same 0.5 per second, about one second down from 0.5.
                    this.opacity -= UnityEngine.Time.deltaTime / 2f;
                    { Color guiColor = this.theGUI.color; guiColor.a = this.opacity; this.theGUI.color = guiColor; }
                    { Color textColor = this.theText.material.color; textColor.a = this.opacity * 2f; this.theText.material.color = textColor; }
                }
                else
                {
                    this.step = 3;
                    { Color guiColor = this.theGUI.color; guiColor.a = 0f; this.theGUI.color = guiColor; }
                    { Color textColor = this.theText.material.color; textColor.a = 0f; this.theText.material.color = textColor; }
                }
            }
            if (this.step == 3)
            {
                ImmunityEngine.pauseGame = false;
                this.theImmunityEngine.SetNotification(false);
                // SetNotification(false) is called first because Update stops running once the
                // GameObject is destroyed.
                UnityEngine.Object.Destroy(this.gameObject);
            }
        }
    }

    /// <summary>
    /// Repeats the field initializers. Values serialized on the component are applied after
    /// construction and still take effect.
    /// </summary>
    public Notification()
    {
        this.startAfterXsecs = 1f;
        this.secsToDisplay = 2f;
    }
}
