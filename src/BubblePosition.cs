/*
 * Maps a row and column to a local grid position and places a bubble there, either at once or with
 * a short tween.
 */
using UnityEngine;

public class BubblePosition
{
    public static Vector2 getPosition( int stringNumber, int columnNumber )
    {
        Vector2 position = new Vector2( 0, 0 );
        // Even rows shift 27 left and odd rows 27 right, giving staggered rows, and columns are
        // centred on column 5. For example, row 1, column 5 gives (27, -HeightBetweenBubble).
        if( stringNumber % 2 == 0 )
        {
            position -= new Vector2( 27.0f, 0.0f );
        }
        else
        {
            position += new Vector2( 27.0f, 0.0f );
        }
        position += new Vector2( ( columnNumber - 5 ) * GameScreenConsts.DiameterBubble, -stringNumber * GameScreenConsts.HeightBetweenBubble );
        return position;
    }

    public static void setBubbleInGrid( Bubble bubble, int stringNumber, int columnNumber, bool withAnimation )
    {
        Vector2 position = getPosition( stringNumber, columnNumber );
        
        if( withAnimation ) {
            TweenPosition.Begin( bubble.gameObject, 0.08f, position );
        } else {
            bubble.transform.localPosition = position;
        }
        // D2 pads to two digits, so row 3, column 7 gives Bubble_03_07.
        bubble.name = "Bubble_" + stringNumber.ToString( "D2" ) + "_" + columnNumber.ToString( "D2" );
    }
}
