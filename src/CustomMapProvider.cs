/*
 * When enabled, including in edit mode, builds a 20x20 square walkable outline with a 10x10 square
 * hole at its centre and hands it to the current PolyNav2D.
 */
using UnityEngine;
using System.Collections.Generic;

using PolyNav;


[ExecuteInEditMode]
public class CustomMapProvider : MonoBehaviour {

	// Use this for initialization
	void OnEnable () {
        var outline = new Vector2[]
        {
            new Vector2(-10f, -10f),
            new Vector2(10f, -10f),
            new Vector2(10f, 10f),
            new Vector2(-10f, 10f)
        };

        // These inner points wind in the opposite direction to the outline points.
        var innerPoints = new Vector2[]
        {
            new Vector2(-5f, -5f),
            new Vector2(-5f, 5f),
            new Vector2(5f, 5f),
            new Vector2(5f, -5f)
        };

        var outlinePolygon = new PolyNav2D.Polygon(outline);

        var innerList = new List<PolyNav2D.Polygon>();
        var innerPolygon = new PolyNav2D.Polygon(innerPoints);
        innerList.Add(innerPolygon);

        var poly = new PolyNav2D.PolyMap(outlinePolygon, innerList.ToArray() );

        // PolyNav2D.current is used directly, so it must already be set when this runs.
        PolyNav2D.current.SetCustomMap( poly );
    }
	
}
