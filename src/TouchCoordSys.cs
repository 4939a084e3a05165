using UnityEngine;

/// <summary>
/// Coordinate systems for touch positions. SCREEN values are measured from the bottom-left corner.
/// LOCAL values are measured from the touch area center, and their normalized range depends on the
/// aspect ratio.
/// </summary>
public enum TouchCoordSys
{
	SCREEN_PX,			//screen pixel: left,bottom = (0,0)
	SCREEN_NORMALIZED,	//position on screen: left,bottom = (0,0), right,top = (1,1)
	SCREEN_CM,			//position on screen in centimeters: left,bottom = (0,0)
	SCREEN_INCH,		//position on screen in inches: left,bottom = (0,0)
	LOCAL_PX,			//pixel position relative to touch area center: center,viewportCenter = (0,0)
	LOCAL_NORMALIZED,	//position on screen relative to touch area center: center,ciewportCenter = (0,0), right,top = (1,1) depending on aspect ratio
	LOCAL_CM,			//position on screen relative to touch area center in centimeters: ccenter,viewportCenter = (0,0)
	LOCAL_INCH,			//position on screen relative to touch area center in inches: center,viewportCenter = (0,0)
}
