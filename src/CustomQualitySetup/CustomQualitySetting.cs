/*
 * Plain data holder pairing a ram value with quality and texture levels.
 */
using UnityEngine;
namespace CustomQualitySetup
{
	public class CustomQualitySetting
	{
		public int ram;
		public int qualityLevel;
		public int overrideMasterTextureLevel;
	}
}
