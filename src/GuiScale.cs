/*
 * Rescales the child GUITexture insets and GUIText offsets and font sizes once at Start, from an
 * 800×480 layout to the current screen. It also applies a shared font and recolours each text by
 * style.
 */
using UnityEngine;

public class GuiScale : MonoBehaviour {
	
	private int fsize;
	public Font font;
	float width = Screen.width;

	// Use this for initialization
	void Start () {
		
		// Example at 1600×960: both ratios are 2, so an inset of (10,20,100,50) becomes
		// (20,40,200,100).
		float widthRatio = Screen.width/800.0f;
		float heightRatio =  Screen.height/480.0f;
		
		GUITexture[] textures = gameObject.GetComponentsInChildren<GUITexture>();
		
		foreach(GUITexture obj in textures)
		{
			float posX = obj.pixelInset.x*widthRatio;
			float posY = obj.pixelInset.y*heightRatio;
			float width = obj.pixelInset.width*widthRatio;
			float height = obj.pixelInset.height*heightRatio;
			
			obj.pixelInset = new Rect(posX,posY,width,height);
		}
		
		GUIText[] texts = gameObject.GetComponentsInChildren<GUIText>();
		
		foreach(GUIText obj in texts)
		{
			float posX = obj.pixelOffset.x*widthRatio;
			float posY = obj.pixelOffset.y*heightRatio;
			
			obj.pixelOffset = new Vector2(posX,posY);
			
			// Font size scales by width only and is floored: size 15 at width 1200 (ratio 1.5)
			// becomes 22.
			fsize = Mathf.FloorToInt(obj.fontSize*widthRatio);
			obj.font = font;
			obj.fontSize = fsize;
			// Bold texts become Normal and white; every other text gets a fixed colour.
			if ( obj.fontStyle == FontStyle.Bold )
			{
				obj.fontStyle = FontStyle.Normal;
				obj.material.color = Color.white;
			}
			else
			{
				obj.material.color = new Color(0.149f, 0.47f, 0.384f, 1.0f);
			}
			
			// Txt_Count overrides the colour and always ends up bold.
			if(obj.name == "Txt_Count")
			{
				obj.material.color = new Color(0.9f,0.3f,0.2f,1.0f);
				obj.fontStyle = FontStyle.Bold;
			}
		}
	}
	// Update is called once per frame
	void Update () {

	}
}
