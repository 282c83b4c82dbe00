/*
 * Swaps a GUITexture's texture for Resources assets chosen by Android build, legacy device class
 * or HD. While the texture is enabled and no purchase is running, it loads the normal texture
 * once. While a purchase runs, or debugPurchases is set, it loads a purchase-specific texture if
 * purchases.activate is set. When the GUITexture is disabled after a normal load, it loads
 * filePathDeactivate. The flags restrict_guiActive and purchases.restrictFlag clear each other, so
 * each swap happens once per change of state rather than every frame.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class GUIOptimizationPurchases
{
	public bool activate;

	/// <summary>
	/// Set once the purchase texture is loaded and cleared when the normal texture is loaded, so
	/// the purchase swap can run again after the next purchase begins.
	/// </summary>
	public bool restrictFlag;

	public string filePathAndroid800x480 = "UI/Menu UI/Buttons/";

	public string filePath = "UI/Menu UI/Buttons/";

	public string filePathHD = "UI/Menu UI/Buttons/";
}

[Serializable]
[RequireComponent(typeof(GUITexture))]
public class GUITextureOptimization : MonoBehaviour
{
	private GUITexture gui;

	/// <summary>
	/// True once the normal texture is loaded. The purchase swap or the deactivation swap clears
	/// it, so the normal texture is loaded again when conditions allow.
	/// </summary>
	private bool restrict_guiActive;

	public bool zeroOpacityAtStart;

	public string filePath = "UI/Menu UI/Buttons/";

	public string filePathHD = "UI/Menu UI/Buttons/";

	public string filePathAndroid800x480 = "UI/Menu UI/Buttons/";

	public string filePathDeactivate = "UI/Menu UI/Buttons/Nothing";

	public GUIOptimizationPurchases purchases;

	public bool debugPurchases;

	public virtual void Start()
	{
		if (((GUITexture) GetComponent(typeof(GUITexture))) != null)
		{
			gui = (GUITexture) GetComponent(typeof(GUITexture));
		}
		else
		{
			Destroy(this);
		}
		// Makes the texture start invisible; some other script has to raise alpha later.
		if (zeroOpacityAtStart)
		{
			Color color;
			int a;
			color = gui.color;
			a = 0;
			color.a = a;
			gui.color = color;
		}
	}

	public virtual void Update()
	{
		if (((gui as Behaviour).enabled))
		{
			if (!restrict_guiActive && !ImmunityEngine.purchaseInProgress)
			{
				if (ImmunityEngine.buildForAndroid)
				{
					// Every listed size is at least 800 wide, so the test reduces to Screen.width
					// >= 800. A narrower Android screen keeps its current texture, yet
					// restrict_guiActive is still set below.
					if (((Screen.width == 800) && (Screen.height == 480)) || ((Screen.width == 854) && (Screen.height == 480)) || ((Screen.width == 960) && (Screen.height == 540)) || ((Screen.width == 1024) && (Screen.height == 580)) || ((Screen.width == 1024) && (Screen.height == 600)) || (Screen.width >= 800))
					{
						gui.texture = (Texture) Resources.Load(filePathAndroid800x480);
						print(Boo.Lang.Runtime.RuntimeServices.op_Addition(gameObject.name, ": GUITextureOptimization - Reloading Filepath"));
					}
				}
				else if (ImmunityEngine.deviceClass == DeviceClass.Legacy)
				{
					gui.texture = (Texture) Resources.Load(filePath);
					print(Boo.Lang.Runtime.RuntimeServices.op_Addition(gameObject.name, ": GUITextureOptimization - Reloading Filepath"));
				}
				else
				{
					gui.texture = (Texture) Resources.Load(filePathHD);
					print(Boo.Lang.Runtime.RuntimeServices.op_Addition(gameObject.name, ": GUITextureOptimization - Reloading FilepathHD"));
				}
				restrict_guiActive = true;
				purchases.restrictFlag = false;
			}
			if ((purchases.activate) && (!purchases.restrictFlag))
			{
				// For example, when a purchase starts the purchase texture loads and
				// restrict_guiActive is cleared. When purchaseInProgress ends, the first branch
				// loads the normal texture again and clears restrictFlag.
				if ((ImmunityEngine.purchaseInProgress) || debugPurchases)
				{
					if (ImmunityEngine.buildForAndroid)
					{
						// On Android the purchase texture loads only at exactly 800x480; other
						// Android screens keep their texture, but restrictFlag is still set.
						if ((Screen.width == 800) && (Screen.height == 480))
						{
							gui.texture = (Texture) Resources.Load(purchases.filePathAndroid800x480);
							print(Boo.Lang.Runtime.RuntimeServices.op_Addition(gameObject.name, ": GUITextureOptimization - Reloading Filepath"));
						}
					}
					else if (ImmunityEngine.deviceClass == DeviceClass.Legacy)
					{
						gui.texture = (Texture) Resources.Load(purchases.filePath);
						print(Boo.Lang.Runtime.RuntimeServices.op_Addition(gameObject.name, ": GUITextureOptimization - Reloading Purchases Filepath"));
					}
					else
					{
						gui.texture = (Texture) Resources.Load(purchases.filePathHD);
						print(Boo.Lang.Runtime.RuntimeServices.op_Addition(gameObject.name, ": GUITextureOptimization - Reloading Purchases FilepathHD"));
					}
					purchases.restrictFlag = true;
					restrict_guiActive = false;
				}
			}
		}
		// Runs only after a normal load has happened, and clears the flag so the deactivation
		// texture loads once per disable.
		if (!((gui as Behaviour).enabled) && restrict_guiActive)
		{
			gui.texture = (Texture) Resources.Load(filePathDeactivate);
			print(Boo.Lang.Runtime.RuntimeServices.op_Addition(gameObject.name, ": GUITextureOptimization - Loading Deactivation Texture"));
			restrict_guiActive = false;
		}
	}
}
