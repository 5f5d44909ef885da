/*
 * Fires a stream of circles from StartPos toward EndPos, one every spawnRate seconds. Up to
 * MaxCircle circles are instantiated. After that, the oldest circle in the queue is moved back to
 * StartPos and launched again, so the count stays fixed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RayPhysic : MonoBehaviour
{
    public Transform StartPos;
    public Transform EndPos;

    public GameObject cirlcePrefab;

    public int MaxCircle = 100;
    public float speed = 10f;
    public float spawnRate = 0.5f;

    Queue<GameObject> circles = new Queue<GameObject>();

    void Start()
    {
        StartCoroutine(SpawnRay());
    }

    public IEnumerator SpawnRay()
    {
        while (true)
        {
            yield return new WaitForSeconds(spawnRate);
            if (circles.Count < MaxCircle)
            {
                // The circle is created under StartPos so it takes that position, then reparented
                // while keeping its world position.
                GameObject circle = Instantiate(cirlcePrefab, StartPos);
                circle.transform.SetParent(transform);
                Vector3 dir = (EndPos.position - StartPos.position).normalized * speed;
                circle.GetComponent<Rigidbody2D>().velocity = dir;
                circles.Enqueue(circle);
            }
            else
            {
                GameObject circle = circles.Dequeue();
                circle.transform.position = StartPos.position;
                circle.transform.SetParent(transform);
                // The direction is recomputed for each shot, so moving either endpoint changes the
                // aim of later circles.
                Vector3 dir = (EndPos.position - StartPos.position).normalized * speed;
                circle.GetComponent<Rigidbody2D>().velocity = dir;
                circles.Enqueue(circle);
            }

        }
    }
}
