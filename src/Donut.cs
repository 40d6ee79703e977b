using UnityEngine;

/// <summary>The donut prefab (Resources "Prefabs/Tiles/donut", "donut-en") the gameplay scene lays a level on.</summary>
public class Donut : MonoBehaviour
{
}
