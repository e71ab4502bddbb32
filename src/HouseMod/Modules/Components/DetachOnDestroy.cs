/*
 * Unparents a particle effect on spawn, then copies its former root's position and rotation each
 * physics step; once that root is gone, emission stops and the object is removed eight seconds
 * later.
 */
using UnityEngine;

namespace HouseMod.Modules.Components
{
    public class DetachOnDestroy : MonoBehaviour
    {
        ParticleSystem main;
        GameObject root;

        private bool destroying = false;
    
        void Awake()
        {
            main = GetComponent<ParticleSystem>();
            // The root must be read before unparenting, since afterwards transform.root would be
            // this object itself.
            root = transform.root.gameObject;

            transform.parent = null;
        }

        private void FixedUpdate()
        {
            if (root)
            { 
                transform.position = root.transform.position;
                transform.rotation = root.transform.rotation;
            } else
            {
                if (!destroying)
                {
                    destroying = true;
                    Destroy(gameObject, 8f);
                    main.Stop();
                }
            }
        }
    }
}
