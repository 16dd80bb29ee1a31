using UnityEngine;

// The race's manager that Mecka finds on the object "LevelManager"; nothing of it is called.
public class LevelManager : MonoBehaviour
{
}
