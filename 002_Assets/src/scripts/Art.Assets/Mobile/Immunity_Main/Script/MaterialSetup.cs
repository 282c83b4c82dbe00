/*
 * Reconfigures the shared material of an object's renderer at startup and then destroys the
 * object. Start takes the renderer's sharedMaterial and, on desktop builds or in the editor with
 * no device debug flag set, chooses the desktop settings block. Setup swaps the shader through
 * SetupShader, then sets the main color and the main texture with its offset, tiling, filter and
 * anisotropic level, and optionally a custom lightmap. Because the shared material and the texture
 * assets themselves are edited, the changes outlive this object and reach every renderer that uses
 * them.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Per-platform settings block: the shader to apply, a main color, and settings for the main
/// texture and the lightmap.
/// </summary>
[Serializable]
public class MaterialSetupClass
{
	public MaterialSetupSelectShader theShader;
	public Color theMainColor;
	public MaterialSetupTextureClass mainTexture;
	public MaterialSetupTextureClass theLightmap;
	public MaterialSetupClass()
	{
		// The default main color is mid-grey at full alpha.
		this.theMainColor = new Color(0.5f, 0.5f, 0.5f, (float)1);
	}
}

/// <summary>
/// Settings copied onto one texture and its material slot: filter mode, anisotropic level, tiling
/// and offset. Defaults are bilinear filtering, level 1, tiling 1x1 and no offset.
/// </summary>
[Serializable]
public class MaterialSetupTextureClass
{
	public Texture texture;
	public FilterMode theFilter;
	public int theAnisoLevel;
	public Vector2 tiling;
	public Vector2 offset;
	public MaterialSetupTextureClass()
	{
		this.theFilter = FilterMode.Bilinear;
		this.theAnisoLevel = 1;
		this.tiling = new Vector2((float)1, (float)1);
		this.offset = new Vector2((float)0, (float)0);
	}
}

[RequireComponent(typeof(Renderer))]
[Serializable]
public class MaterialSetup : MonoBehaviour
{
	/// <summary>
	/// This is the renderer's shared material, not a per-renderer copy, so edits apply to every
	/// renderer sharing it.
	/// </summary>
	private Material theMaterial;
	public MaterialSetupClass iosLegacy;
	public MaterialSetupClass iosStandard;
	public MaterialSetupClass desktop;
	/// <summary>
	/// The chosen settings block. It stays null unless Start's desktop condition holds, and while
	/// it is null no setup runs.
	/// </summary>
	private MaterialSetupClass setup;
	/// <summary>
	/// Maps the selected enum value to a shader name, looks the shader up with Shader.Find and logs
	/// the result. A value with no branch leaves the material's shader unchanged.
	/// </summary>
	public virtual void SetupShader()
	{
		if (this.setup.theShader == MaterialSetupSelectShader.iPhone_Vertex_Colored)
		{
			this.theMaterial.shader = Shader.Find("iPhone/Vertex Colored");
			print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("MATERIALSETUP - Material - ", ((UnityEngine.Object)this.theMaterial).name), " has been set with shader: "), ((UnityEngine.Object)this.theMaterial.shader).name));
		}
		else
		{
			if (this.setup.theShader == MaterialSetupSelectShader.iPhone_Transparent_Vertex_Color)
			{
				this.theMaterial.shader = Shader.Find("iPhone/Transparent/Vertex Color");
				print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("MATERIALSETUP - Material - ", ((UnityEngine.Object)this.theMaterial).name), " has been set with shader: "), ((UnityEngine.Object)this.theMaterial.shader).name));
			}
			else
			{
				if (this.setup.theShader == MaterialSetupSelectShader.iPhone_Transparent_Vertex_Color_UI)
				{
					this.theMaterial.shader = Shader.Find("iPhone/Transparent/Vertex Color UI");
					print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("MATERIALSETUP - Material - ", ((UnityEngine.Object)this.theMaterial).name), " has been set with shader: "), ((UnityEngine.Object)this.theMaterial.shader).name));
				}
				else
				{
					if (this.setup.theShader == MaterialSetupSelectShader.iPhone_Lightmapped)
					{
						this.theMaterial.shader = Shader.Find("iPhone/lightmap/alphatest");
						print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("MATERIALSETUP - Material - ", ((UnityEngine.Object)this.theMaterial).name), " has been set with shader: "), ((UnityEngine.Object)this.theMaterial.shader).name));
					}
					else
					{
						if (this.setup.theShader == MaterialSetupSelectShader.iPhone_Sky)
						{
							this.theMaterial.shader = Shader.Find("iPhone/Vertex Colored Reversed Sky");
							print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("MATERIALSETUP - Material - ", ((UnityEngine.Object)this.theMaterial).name), " has been set with shader: "), ((UnityEngine.Object)this.theMaterial.shader).name));
						}
						else
						{
							if (this.setup.theShader == MaterialSetupSelectShader.Transparent_Vertex_Color)
							{
								this.theMaterial.shader = Shader.Find("Transparent/VertexColor");
								print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("MATERIALSETUP - Material - ", ((UnityEngine.Object)this.theMaterial).name), " has been set with shader: "), ((UnityEngine.Object)this.theMaterial.shader).name));
							}
							else
							{
								if (this.setup.theShader == MaterialSetupSelectShader.Transparent_Cutout_VertexLit)
								{
									this.theMaterial.shader = Shader.Find("Transparent/Cutout/VertexLit");
									print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("MATERIALSETUP - Material - ", ((UnityEngine.Object)this.theMaterial).name), " has been set with shader: "), ((UnityEngine.Object)this.theMaterial.shader).name));
								}
								else
								{
									if (this.setup.theShader == MaterialSetupSelectShader.Transparent_Cutout_Diffuse)
									{
										this.theMaterial.shader = Shader.Find("Transparent/Cutout/Diffuse");
										print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("MATERIALSETUP - Material - ", ((UnityEngine.Object)this.theMaterial).name), " has been set with shader: "), ((UnityEngine.Object)this.theMaterial.shader).name));
									}
									else
									{
										if (this.setup.theShader == MaterialSetupSelectShader.Diffuse)
										{
											this.theMaterial.shader = Shader.Find("Diffuse");
											print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("MATERIALSETUP - Material - ", ((UnityEngine.Object)this.theMaterial).name), " has been set with shader: "), ((UnityEngine.Object)this.theMaterial.shader).name));
										}
										else
										{
											if (this.setup.theShader == MaterialSetupSelectShader.HardSurfaceShader)
											{
												this.theMaterial.shader = Shader.Find("HardSurface/Hardsurface Free/Opaque Diffuse");
												print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("MATERIALSETUP - Material - ", ((UnityEngine.Object)this.theMaterial).name), " has been set with shader: "), ((UnityEngine.Object)this.theMaterial.shader).name));
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Runs once when the object starts. The object exists only to apply its settings and is
	/// destroyed at the end of this method.
	/// </summary>
	public virtual void Start()
	{
		if ((UnityEngine.Object)this.GetComponent(typeof(Renderer)) != (UnityEngine.Object)null)
		{
			Renderer component = (Renderer)this.GetComponent(typeof(Renderer));
			this.theMaterial = component.sharedMaterial;
		}
		else
		{
			UnityEngine.Object.Destroy(this.gameObject);
		}
		print("MATERIALSETUP - Freeing Memory .. ");
		// Desktop settings apply in a desktop build outside the editor, or inside the editor when
		// none of debugiPhone3, debugiPhone4 or debugiPad is set. For example, a desktop build in
		// the editor with debugiPad on keeps setup null.
		if (ImmunityEngine.buildForDesktops && !Application.isEditor || ImmunityEngine.buildForDesktops && Application.isEditor && (!ImmunityEngine.debugiPhone3 && !ImmunityEngine.debugiPhone4 && !ImmunityEngine.debugiPad))
		{
			this.setup = this.desktop;
			print(RuntimeServices.op_Addition(RuntimeServices.op_Addition("MATERIALSETUP - Setting Up Material: ", ((UnityEngine.Object)this.gameObject).name), " (Desktop)"));
		}
		if (!RuntimeServices.EqualityOperator(this.setup, (object)null))
		{
			this.Setup();
		}
		print(string.Empty);
		// When this object was created by MaterialSetupSequencer, its destruction is what lets the
		// sequencer move on to the next prefab.
		UnityEngine.Object.Destroy(this.gameObject);
	}
	
	/// <summary>
	/// The shader is changed first so that the HasProperty checks below test the new shader's
	/// properties.
	/// </summary>
	public virtual void Setup()
	{
		this.SetupShader();
		// The main color, emission and texture settings apply only when a main texture is
		// assigned. With none, only the shader and lightmap steps run.
		if (this.setup.mainTexture.texture != (UnityEngine.Object)null)
		{
			print(RuntimeServices.op_Addition(RuntimeServices.op_Addition("MATERIALSETUP - ( ", ((UnityEngine.Object)this.gameObject).name), " )  - Setting Main Color"));
			// Sets the _MainColor property. Emission gets the same color only when the shader
			// declares _Emission.
			this.theMaterial.SetColor("_MainColor", this.setup.theMainColor);
			if (this.theMaterial.HasProperty("_Emission"))
			{
				print(RuntimeServices.op_Addition(RuntimeServices.op_Addition("MATERIALSETUP - ( ", ((UnityEngine.Object)this.gameObject).name), " )  - Setting Emissive Color"));
				this.theMaterial.SetColor("_Emission", this.setup.theMainColor);
			}
			print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("MATERIALSETUP - ( ", ((UnityEngine.Object)this.gameObject).name), " )  - Setting Main Texture to: "), ((UnityEngine.Object)this.setup.mainTexture.texture).name));
			this.theMaterial.SetTexture("_MainTex", this.setup.mainTexture.texture);
			this.theMaterial.mainTextureOffset = this.setup.mainTexture.offset;
			this.theMaterial.mainTextureScale = this.setup.mainTexture.tiling;
			// The filter mode is written onto the texture asset itself, so every material using
			// that texture is affected.
			if (this.setup.mainTexture.theFilter == FilterMode.Point)
			{
				this.setup.mainTexture.texture.filterMode = FilterMode.Point;
			}
			else
			{
				if (this.setup.mainTexture.theFilter == FilterMode.Bilinear)
				{
					this.setup.mainTexture.texture.filterMode = FilterMode.Bilinear;
				}
				else
				{
					if (this.setup.mainTexture.theFilter == FilterMode.Trilinear)
					{
						this.setup.mainTexture.texture.filterMode = FilterMode.Trilinear;
					}
				}
			}
			// Only levels 0 through 9 are applied. For example, 12 or -1 leaves the texture's
			// current anisotropic level unchanged.
			if (this.setup.mainTexture.theAnisoLevel >= 0 && this.setup.mainTexture.theAnisoLevel <= 9)
			{
				this.setup.mainTexture.texture.anisoLevel = this.setup.mainTexture.theAnisoLevel;
			}
		}
		// The lightmap block needs both a texture and a shader that exposes _LightMap, and it does
		// not depend on the main-texture block. Its offset and tiling go to the _LightMap slot
		// rather than the main texture.
		if (this.setup.theLightmap.texture != (UnityEngine.Object)null && this.theMaterial.HasProperty("_LightMap"))
		{
			print(RuntimeServices.op_Addition(RuntimeServices.op_Addition("MATERIALSETUP - ( ", ((UnityEngine.Object)this.gameObject).name), " ) - Setting Up Custom Lightmap"));
			print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("MATERIALSETUP - ( ", ((UnityEngine.Object)this.gameObject).name), " )  - Setting Lightmap Texture to: "), ((UnityEngine.Object)this.setup.theLightmap.texture).name));
			this.theMaterial.SetTexture("_LightMap", this.setup.theLightmap.texture);
			this.theMaterial.SetTextureOffset("_LightMap", this.setup.theLightmap.offset);
			this.theMaterial.SetTextureScale("_LightMap", this.setup.theLightmap.tiling);
			// The same filter and anisotropy rules as for the main texture, applied to the
			// lightmap texture asset.
			if (this.setup.theLightmap.theFilter == FilterMode.Point)
			{
				this.setup.theLightmap.texture.filterMode = FilterMode.Point;
			}
			else
			{
				if (this.setup.theLightmap.theFilter == FilterMode.Bilinear)
				{
					this.setup.theLightmap.texture.filterMode = FilterMode.Bilinear;
				}
				else
				{
					if (this.setup.theLightmap.theFilter == FilterMode.Trilinear)
					{
						this.setup.theLightmap.texture.filterMode = FilterMode.Trilinear;
					}
				}
			}
			if (this.setup.theLightmap.theAnisoLevel >= 0 && this.setup.theLightmap.theAnisoLevel <= 9)
			{
				this.setup.theLightmap.texture.anisoLevel = this.setup.theLightmap.theAnisoLevel;
			}
		}
	}
	
	public virtual void Main()
	{
	}
}
