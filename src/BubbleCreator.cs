/*
 * Creates bubbles from a shared prefab and configures them from a bubble description set parsed
 * once from the GameData/Bubble resource, keyed by the type index as a string. createBubble builds
 * a new object, while the static changeBubble reconfigures an existing bubble in place. Both keep
 * a CounterTypes tally in step when the bubble is in the grid. The factory is static and filled in
 * the first Awake, so changeBubble works only after some BubbleCreator has run Awake.
 */
using System.Collections.Generic;
using UnityEngine;

using Random = UnityEngine.Random;

public class BubbleCreator : MonoBehaviour {
    static ItemsFactory _factoryBubbleBehaviour;

    void Awake() {
        if( _factoryBubbleBehaviour != null ) return;

        GameDataParser parser = new GameDataParser();
        _factoryBubbleBehaviour = parser.Parse( "GameData/Bubble" );
    }

    /// <summary>
    /// Scans the half-open range: for example, (0, 5) checks "0" to "4" and returns those that have
    /// a creator.
    /// </summary>
    public List<int> getCorrectIndexes( int firstIndex, int lastIndex ) {
        List<int> list = new List<int>();

        for ( int i = firstIndex; i < lastIndex; i++ ) {
            if ( _factoryBubbleBehaviour.ContainsCreator( i.ToString() ) ) {
                list.Add( i );
            }
        }

        return list;
    }

    public bool isCorrectIndex( int index ) {
        return _factoryBubbleBehaviour.ContainsCreator ( index.ToString() );
    }

    public BubbleContext getBubbleInfo( int index ) {
        ItemContext context = _factoryBubbleBehaviour.CreateItemContext ( index.ToString() );

        // The as cast yields null when the context is not a BubbleContext.
        BubbleContext bubbleContext = context as BubbleContext;

        return bubbleContext;
    }

    public Bubble createBubble( int indexBubble, string layerName = "Bubble", bool inGrid = false, CounterTypes counter = null ) {
        GameObject newBubble = (GameObject)Instantiate( PrefabsStorage.runtime.DefaultBubble );
        Bubble newBubblePropertyis = newBubble.GetComponent<Bubble>();

        // Setting transform.parent keeps the world scale, which changes the local scale, so the
        // prefab's local scale is saved here and restored below.
        Vector3 _baseScaleBubble = newBubble.transform.localScale;

        newBubblePropertyis.changeLayer( layerName );

        newBubble.transform.parent = transform;
        newBubblePropertyis.sprite.MakePixelPerfect();

        newBubble.transform.localScale = _baseScaleBubble;

        // The collider radius follows the sprite's horizontal scale; for example, a scale of 0.5
        // halves GameScreenConsts.BubbleColliderRadius.
        newBubblePropertyis.GetComponent<SphereCollider>().radius = GameScreenConsts.BubbleColliderRadius * newBubblePropertyis.sprite.transform.localScale.x;

        ItemContext context = _factoryBubbleBehaviour.CreateItemContext( indexBubble.ToString() );

        BubbleContext bubbleContext = context as BubbleContext;

        newBubblePropertyis.initBehaviours( indexBubble, bubbleContext );

        // counter must be supplied whenever inGrid is true.
        if( inGrid ) {
            counter.addedBubbles( newBubblePropertyis );
        }

        return newBubblePropertyis;
    }

    public static void changeBubble( Bubble bubble, int newIndexBubble, bool inGrid = false, CounterTypes counter = null) {
        // Removal is recorded before initBehaviours replaces the counter types, so the tally drops
        // the old types first and then gains the new ones.
        if( inGrid ) {
            counter.removedBubbles( bubble );
        }

        ItemContext context = _factoryBubbleBehaviour.CreateItemContext( newIndexBubble.ToString() );

        BubbleContext bubbleContext = context as BubbleContext;

        bubble.initBehaviours( newIndexBubble, bubbleContext );

        if ( inGrid ) {
            counter.addedBubbles( bubble );
        }
    }
}
