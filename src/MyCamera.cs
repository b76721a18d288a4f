using UnityEngine;

[System.Serializable]
public class MyCamera : MonoBehaviour
{
    public bool goBackBit;
    public float goBackSpeed;
    public GameObject player;
    private Vector3 offset;

    void Start()
    {
        offset = transform.position - player.transform.position;
    }

    /// <summary>
    /// The camera keeps its starting offset from the craft; after a crash it backs away along -z
    /// at goBackSpeed a second instead.
    /// </summary>
    public void Update()
    {
        if (goBackBit)
        {
            Vector3 pos = transform.position;
            pos.z = pos.z - goBackSpeed * Time.deltaTime;
            transform.position = pos;
        }
        else
        {
            transform.position = player.transform.position + offset;
        }
    }
}
