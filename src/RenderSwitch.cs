/*
 * On Start, enables one randomly chosen renderer from the list and disables all the others.
 */
using UnityEngine;

public class RenderSwitch : MonoBehaviour
{
    [SerializeField] private Renderer[] switchedRenderers;
    private int renderedIndex;

    void Start()
    {
        // The upper bound is exclusive, so every index is equally likely; with an empty list the
        // loop does nothing.
        int newIndex = Random.Range( 0, switchedRenderers.Length );
        for ( int i = 0; i < switchedRenderers.Length; i++ )
        {
            if ( i == newIndex )
            {
                switchedRenderers[ i ].enabled = true;
            }
            else
            {
                switchedRenderers[ i ].enabled = false;
            }
        }
        renderedIndex = newIndex;
    }
}
