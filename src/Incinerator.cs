/*
 * Takes over any "Package" that enters its trigger: it marks the package untakeable and disables
 * its collider. It then slides the package down at MoveSpeed units per second and destroys it
 * below DestroyY, playing a fire sound one second after entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class Incinerator : MonoBehaviour
{
    public float MoveSpeed = 2;
    public float DestroyY = -20;

    private List<Collider2D> Packages = new List<Collider2D>();

    private void Update()
    {
        // Iterating backwards lets RemoveAt run without skipping an entry.
        for(int i = Packages.Count - 1; i >= 0; i--)
        {
            Packages[i].transform.position += Time.deltaTime * new Vector3(0, -MoveSpeed, 0);

            if(Packages[i].transform.position.y < DestroyY)
            {
                Destroy(Packages[i].gameObject);
                Packages.RemoveAt(i);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D Other)
    {
        if(Other.tag == "Package")
        {
            Packages.Add(Other);
            Other.GetComponent<Package>().SetIsTakeable(false);
            Other.enabled = false;

            Invoke("PlayFireSound", 1);
        }
    }

    private void PlayFireSound()
    {
        JUnityTools.SingletonInProject<JUnityTools.AudioManager>.Instance.PlaySFX(JUnityTools.SoundID.INCINERATOR);
    }
}
