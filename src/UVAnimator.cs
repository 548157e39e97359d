/*
 * Plays a sprite-sheet animation by scaling and offsetting the main texture one tile at a time. It
 * steps left to right through each row, starting at the top, and finishes a full sheet in
 * cycleTime seconds. After cycleCount passes it stops on the last tile, unless infiniteLoops is
 * set, and may destroy its object.
 */
using UnityEngine;
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[System.Serializable]
public class UVAnimationTile
{
    public  float xTile;
    public  float yTile;
    
    public UVAnimationTile()
    {
        xTile = 1;
        yTile = 1;
    }
}

[System.Serializable]
public class UVAnimator : MonoBehaviour
{
    public  float cycleTime = 1.0f;
    public  int cycleCount = 1;
    public  bool infiniteLoops = false;
    public  bool autoDestruct = false;
    private Vector2 frame = new Vector2(1,1);
    private  float tempTime;
    private int count = 1;
    private bool stopped = false;
    public  UVAnimationTile uvTile;

    public virtual  void Update()
    {
        if (uvTile.xTile > 0 && uvTile.yTile > 0 && !stopped)
        {
            // Worked example: a 4 by 2 grid with cycleTime 1 gives 8 tiles, so a frame advances
            // every 0.125 s. It moves at most one tile per Update.
            int num = ((int)(uvTile.xTile * uvTile.yTile));
            if (Time.time > tempTime + cycleTime / num)
            {
                ++frame.x;
                if (frame.x > uvTile.xTile)
                {
                    frame.x = 1;
                    ++frame.y;
                    if (frame.y > uvTile.yTile)
                    {
                        frame.y = 1;
                        ++count;

                        // count starts at 1 and rises after each full sheet, so cycleCount 1 stops
                        // after one pass.
                        if (count > cycleCount && !infiniteLoops)
                        {
                            stopped = true;
                            frame.x = uvTile.xTile;
                            frame.y = uvTile.yTile;

                            if (autoDestruct)
                                Destroy(gameObject);
                        }
                    }
                }

                tempTime = Time.time;
            }

            renderer.material.mainTextureScale = new Vector2(1 / uvTile.xTile, 1 / uvTile.yTile);
            // The UV origin is at the bottom left, so row 1 maps to the top. In a 4 by 2 grid,
            // frame (2, 1) gives offset (0.25, 0.5) and frame (1, 2) gives (0, 0).
            renderer.material.mainTextureOffset = new Vector2(1 / uvTile.xTile * (frame.x - 1), 1 - 1 / uvTile.yTile * frame.y);
        }
    }
}
