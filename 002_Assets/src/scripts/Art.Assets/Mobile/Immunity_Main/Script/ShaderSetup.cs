/*
 * Swaps the shader and main color of an object's shared material once, on its first Update, and
 * then destroys the object. Update takes the renderer's sharedMaterial and chooses the desktop
 * settings block under the same desktop and editor-debug condition as MaterialSetup. Setup then
 * applies the shader through SetupShader, followed by the color. Unlike MaterialSetup, no textures
 * are touched, and the object is destroyed only when Setup runs or there is no renderer.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Per-platform settings: the shader to apply and a main color, mid-grey at full alpha by default.
/// </summary>
[Serializable]
public class ShaderSetupClass
{
	public MaterialSetupSelectShader theShader;
	public Color theMainColor;
	public ShaderSetupClass()
	{
		this.theMainColor = new Color(0.5f, 0.5f, 0.5f, (float)1);
	}
}

[Serializable]
[RequireComponent(typeof(Renderer))]
public class ShaderSetup : MonoBehaviour
{
	/// <summary>
	/// The renderer's shared material, so changing it affects every renderer that shares it.
	/// </summary>
	private Material theMaterial;
	/// <summary>
	/// Makes the Update body run only once, even though Update is called every frame while the
	/// component is active.
	/// </summary>
	private bool hasRun;
	public ShaderSetupClass iosLegacy;
	public ShaderSetupClass iosStandard;
	public ShaderSetupClass desktop;
	/// <summary>
	/// Stays null unless the desktop condition in Update holds.
	/// </summary>
	private ShaderSetupClass setup;
	/// <summary>
	/// The same enum-to-shader mapping as MaterialSetup.SetupShader, except that HardSurfaceShader
	/// has no branch here, so selecting it leaves the shader unchanged.
	/// </summary>
	public virtual void SetupShader()
	{
		if (this.setup.theShader == MaterialSetupSelectShader.iPhone_Vertex_Colored)
		{
			this.theMaterial.shader = Shader.Find("iPhone/Vertex Colored");
			print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("SHADERSETUP: Material - ", ((UnityEngine.Object)this.theMaterial).name), " has been set with shader: "), ((UnityEngine.Object)this.theMaterial.shader).name));
		}
		else
		{
			if (this.setup.theShader == MaterialSetupSelectShader.iPhone_Transparent_Vertex_Color)
			{
				this.theMaterial.shader = Shader.Find("iPhone/Transparent/Vertex Color");
				print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("SHADERSETUP: Material - ", ((UnityEngine.Object)this.theMaterial).name), " has been set with shader: "), ((UnityEngine.Object)this.theMaterial.shader).name));
			}
			else
			{
				if (this.setup.theShader == MaterialSetupSelectShader.iPhone_Transparent_Vertex_Color_UI)
				{
					this.theMaterial.shader = Shader.Find("iPhone/Transparent/Vertex Color UI");
					print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("SHADERSETUP: Material - ", ((UnityEngine.Object)this.theMaterial).name), " has been set with shader: "), ((UnityEngine.Object)this.theMaterial.shader).name));
				}
				else
				{
					if (this.setup.theShader == MaterialSetupSelectShader.iPhone_Lightmapped)
					{
						this.theMaterial.shader = Shader.Find("iPhone/lightmap/alphatest");
						print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("SHADERSETUP: Material - ", ((UnityEngine.Object)this.theMaterial).name), " has been set with shader: "), ((UnityEngine.Object)this.theMaterial.shader).name));
					}
					else
					{
						if (this.setup.theShader == MaterialSetupSelectShader.iPhone_Sky)
						{
							this.theMaterial.shader = Shader.Find("iPhone/Vertex Colored Reversed Sky");
							print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("SHADERSETUP: Material - ", ((UnityEngine.Object)this.theMaterial).name), " has been set with shader: "), ((UnityEngine.Object)this.theMaterial.shader).name));
						}
						else
						{
							if (this.setup.theShader == MaterialSetupSelectShader.Transparent_Vertex_Color)
							{
								this.theMaterial.shader = Shader.Find("Transparent/VertexColor");
								print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("SHADERSETUP: Material - ", ((UnityEngine.Object)this.theMaterial).name), " has been set with shader: "), ((UnityEngine.Object)this.theMaterial.shader).name));
							}
							else
							{
								if (this.setup.theShader == MaterialSetupSelectShader.Transparent_Cutout_VertexLit)
								{
									this.theMaterial.shader = Shader.Find("Transparent/Cutout/VertexLit");
									print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("SHADERSETUP: Material - ", ((UnityEngine.Object)this.theMaterial).name), " has been set with shader: "), ((UnityEngine.Object)this.theMaterial.shader).name));
								}
								else
								{
									if (this.setup.theShader == MaterialSetupSelectShader.Transparent_Cutout_Diffuse)
									{
										this.theMaterial.shader = Shader.Find("Transparent/Cutout/Diffuse");
										print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("SHADERSETUP: Material - ", ((UnityEngine.Object)this.theMaterial).name), " has been set with shader: "), ((UnityEngine.Object)this.theMaterial.shader).name));
									}
									else
									{
										if (this.setup.theShader == MaterialSetupSelectShader.Diffuse)
										{
											this.theMaterial.shader = Shader.Find("Diffuse");
											print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("SHADERSETUP: Material - ", ((UnityEngine.Object)this.theMaterial).name), " has been set with shader: "), ((UnityEngine.Object)this.theMaterial.shader).name));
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
	
	public virtual void Update()
	{
		if (!this.hasRun)
		{
			this.hasRun = true;
			if ((UnityEngine.Object)this.GetComponent(typeof(Renderer)) != (UnityEngine.Object)null)
			{
				Renderer component = (Renderer)this.GetComponent(typeof(Renderer));
				this.theMaterial = component.sharedMaterial;
			}
			else
			{
				UnityEngine.Object.Destroy(this.gameObject);
			}
			// This holds for a desktop build outside the editor, or in the editor with
			// debugiPhone3, debugiPhone4 and debugiPad all off. Otherwise setup stays null and the
			// object stays alive with nothing further done.
			if (ImmunityEngine.buildForDesktops && !Application.isEditor || ImmunityEngine.buildForDesktops && Application.isEditor && (!ImmunityEngine.debugiPhone3 && !ImmunityEngine.debugiPhone4 && !ImmunityEngine.debugiPad))
			{
				this.setup = this.desktop;
				print(RuntimeServices.op_Addition(RuntimeServices.op_Addition("SHADERSETUP - Setting Up Material: ", ((UnityEngine.Object)this.gameObject).name), " (Desktop)"));
			}
			if (!RuntimeServices.EqualityOperator(this.setup, (object)null))
			{
				this.Setup();
			}
		}
	}
	
	/// <summary>
	/// The shader is set first, then _MainColor, and then the object is destroyed. The material
	/// changes persist because they were made on the shared material.
	/// </summary>
	public virtual void Setup()
	{
		this.SetupShader();
		this.theMaterial.SetColor("_MainColor", this.setup.theMainColor);
		UnityEngine.Object.Destroy(this.gameObject);
	}
	
	public virtual void Main()
	{
	}
}
