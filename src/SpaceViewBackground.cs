/*
 * Holds a space view's animated background and two anchor transforms. Ships and planets are
 * parented under these anchors with a random orientation and recolored. Named animation clips
 * frame the ship or the planet, or play a crash.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpaceViewBackground : MonoBehaviour
{
  [SerializeField] private Animation bgAnims;
  [SerializeField] private Transform shipTransform;
  [SerializeField] private Transform planetTransform;

  public void DisplayShip()
  {
    // CrossFade blends into the clip over 0.5 seconds; the Instant variants below use Play, which
    // jumps straight to it.
    bgAnims.CrossFade("display-ship", 0.5f);
  }
  public void DisplayPlanet()
  {
    bgAnims.CrossFade("display-planet", 0.5f);
  }

  public void InstantDisplayShip()
  {
    bgAnims.Play("display-ship");
  }
  public void InstantDisplayPlanet()
  {
    bgAnims.Play("display-planet");
  }

  public void Crash()
  {
    bgAnims.Play("planet-crash");
  }

  public void ClearShip()
  {
    // The children are copied first because changing their parent while enumerating shipTransform
    // would alter the collection being walked.
    List<Transform> childrenCopy = new List<Transform>();
    foreach (Transform child in shipTransform) {
      childrenCopy.Add(child);
    }
    for (int i = 0; i < childrenCopy.Count; i++) {
      // Detaching empties the anchor immediately, even though Destroy is deferred to the end of
      // the frame.
      childrenCopy[i].parent = null;
      Destroy(childrenCopy[i].gameObject);
    }
  }

  public void AttachShip(Transform aShip, ColorSet aColors)
  {
    aShip.position = shipTransform.position;
    Vector3 origScale = aShip.localScale;
    aShip.parent = shipTransform;
    aShip.localScale = origScale;
    Vector3 rot = new Vector3();
    // These are world Euler angles: pitch within ±30°, roll within ±60°, and yaw between 90° and
    // 270°.
    rot.x = Random.Range(-30f, 30f);
    rot.z = Random.Range(-60f, 60f);
    rot.y = Random.Range(90f, 270f);
    aShip.eulerAngles = rot;
    // Without a RecolorWithColorSet component, the model keeps its prefab colors.
    RecolorWithColorSet recolor = aShip.GetComponent<RecolorWithColorSet>();
    if (recolor) {
      recolor.Recolor(aColors);
    }
  }
  public void AttachPlanet(Transform aPlanet, ColorSet aColors)
  {
    aPlanet.position = planetTransform.position;
    Vector3 origScale = aPlanet.localScale;
    aPlanet.parent = planetTransform;
    // Random.rotation gives a uniformly random orientation.
    aPlanet.rotation = Random.rotation;
    aPlanet.localScale = origScale;
    RecolorWithColorSet recolor = aPlanet.GetComponent<RecolorWithColorSet>();
    if (recolor) {
      recolor.Recolor(aColors);
    }
  }
}
