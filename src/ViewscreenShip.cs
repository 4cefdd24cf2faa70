using UnityEngine;

public class ViewscreenShip : MonoBehaviour
{
  // The name of the ship model this belongs to. Can be used to find the prefab as well.
  [SerializeField] private string modelName = "ship-allied1";

  public string ModelName()
  {
    return modelName;
  }
}
