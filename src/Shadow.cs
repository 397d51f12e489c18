using UnityEngine;

// Marks shadow sprites, which stay with the body when it breaks apart.
public class Shadow : MonoBehaviour {
}
