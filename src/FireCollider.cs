/*
 * When a trigger touches an object with FireableCollider, spawns timed flames above it and
 * destroys that object after its own delay.
 */
using UnityEngine;

public class FireCollider : MonoBehaviour
{
    [SerializeField] private GameObject _flames;
    [SerializeField] private float _flamesLifeTime = 1.5f;
    [SerializeField] private float _burnedObjectsLifeTime = 1.5f;
    [SerializeField] private float _burnedTileSize = 0.5f;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.TryGetComponent(out FireableCollider fireable))
        {
            // Example: a fireable at (2, 3, 0) with tile size 0.5 gets flames at (2, 3.5, -0.5).
            Vector3 pos = fireable.transform.position + new Vector3(0, _burnedTileSize, - 0.5f);
            
            GameObject burningFireable = Instantiate(_flames, pos, _flames.transform.rotation);
            
            Destroy(burningFireable, _flamesLifeTime);
            
            Destroy(other.gameObject, _burnedObjectsLifeTime);
        }
    }
}
