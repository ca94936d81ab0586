/*
 * Scrolls this object's material: a time counter scaled by iSpeed is wrapped into 0 to 1 each
 * frame and written to "_Offset".
 */
using UnityEngine;

public class PuzzleShieldUvAnimationScript : MonoBehaviour 
{
	private GameObject iShield;

    public float iSpeed;

    Material mMaterial;
    float mTime;

    void Start()
    {
        iShield = gameObject;
        mMaterial = iShield.renderer.material;
        mTime = 0.0f;
    }

    void Update()
    {
        mTime += Time.deltaTime * iSpeed;

        mMaterial.SetFloat("_Offset", Mathf.Repeat(mTime, 1.0f));
    }
}
