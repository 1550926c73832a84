/*
 * Declares serializable enums backed by int, each a fixed set of named options with no logic. The
 * explicit numbers are the stored values, so renumbering a member changes what existing saved
 * settings read back as.
 */
using System;

[Serializable]
public enum AAMode : int
{
	FXAA2 = 0,
	FXAA3Console = 1,
	FXAA1PresetA = 2,
	FXAA1PresetB = 3,
	NFAA = 4,
	SSAA = 5,
	DLAA = 6,
}

[Serializable]
public enum BloomScreenBlendMode : int
{
	Screen = 0,
	Add = 1,
}

[Serializable]
public enum BokehDestination : int
{
	/// <summary>
	/// Background and Foreground are 1 and 2, and BackgroundAndForeground is their sum, 3.
	/// </summary>
	Background = 1,
	Foreground = 2,
	BackgroundAndForeground = 3,
}

[Serializable]
public enum ColorCorrectionMode : int
{
	Simple = 0,
	Advanced = 1,
}

[Serializable]
public enum Dof34QualitySetting : int
{
	OnlyBackground = 1,
	BackgroundAndForeground = 2,
}

[Serializable]
public enum DofBlurriness : int
{
	Low = 1,
	High = 2,
	VeryHigh = 4,
}

[Serializable]
public enum DofResolution : int
{
	High = 2,
	Medium = 3,
	Low = 4,
}

[Serializable]
public enum EdgeDetectMode : int
{
	Thin = 0,
	Thick = 1,
}

[Serializable]
public enum HDRBloomMode : int
{
	Auto = 0,
	On = 1,
	Off = 2,
}

[Serializable]
public enum LensflareStyle34 : int
{
	Ghosting = 0,
	Anamorphic = 1,
	Combined = 2,
}

[Serializable]
public enum ShaftsScreenBlendMode : int
{
	Screen = 0,
	Add = 1,
}

[Serializable]
public enum SunShaftsResolution : int
{
	Low = 0,
	Normal = 1,
	High = 2,
}

[Serializable]
public enum TweakMode34 : int
{
	Basic = 0,
	Complex = 1,
}
