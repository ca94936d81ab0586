using UnityEngine;

public class ShieldUvAnimationScript : MonoBehaviour {

    private GameObject iShield; //A reference to the shield object whose UV animation we want to control
   
    public float iSpeed; //The speed at which we want to scroll the UV map
   
    private Material mMaterial; //The material on the shield plane
    private float mTime; //A local variable to hold time data
   
   
    void Start () {
       
        //Get a reference to the material on the scrolling shield object
        iShield = this.gameObject;
        mMaterial = iShield.renderer.material;
        mTime = 0;
		
    }
   
    void Update () {
       
        //Increment the local time variable by the product of Time.deltaTime and our iSpeed variable
        mTime += Time.deltaTime * iSpeed;
        //Change the texture offset to reflect the incrementing local time variable
        //  We use Mathf.Repeat() to ensure that we always stay within a range of 0-1
        mMaterial.SetFloat("_Offset", Mathf.Repeat(mTime, 1));
       
    }
}
