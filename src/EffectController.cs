/*
 * Keeps four optional image effects in step with the quality level. Every frame they are all
 * switched off below Good and all switched on at Good or above, so a quality change takes hold on
 * the next frame.
 */
using UnityEngine;

public class EffectController : MonoBehaviour 
{
	public Generate2DReflection generate2dReflection;
	public GlowEffectThreshold_26 glowEffect;
	public MotionBlurEdge motionBlur;
	public ColorCorrectionEffect colorCorrection;
	
	
	// Update is called once per frame
	void Update () 
	{
		if (QualitySettings.currentLevel < QualityLevel.Good) 
		{
			// Unassigned fields are skipped, so any subset of the effects can be wired up.
			if(generate2dReflection){
				generate2dReflection.enabled = false;
			}
			if(glowEffect){
				glowEffect.enabled = false;
			}
			if(motionBlur){
				motionBlur.enabled = false;
			}
			if(colorCorrection){
				colorCorrection.enabled = false;
			}
		}
		else
		{
			if(generate2dReflection){
				generate2dReflection.enabled = true;
			}
			if(glowEffect){
				glowEffect.enabled = true;		
			}
			if(motionBlur){
				motionBlur.enabled = true;				
			}
			if(colorCorrection){
				colorCorrection.enabled = true;
			}
		}
	}
}
