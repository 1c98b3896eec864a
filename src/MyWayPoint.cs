/*
 * Moves an object through the child transforms of path, facing the current child and stepping
 * toward it each frame until within minDistance, then choosing the next child in order, in reverse
 * order, or at random.
 */
using UnityEngine;

public class MyWayPoint : MonoBehaviour
{
public GameObject[] waypoints;
public GameObject path;
	public GamePlayManager gpm;
	public float minDistance;
	public float speed;
	public int num;
	public bool rand;
	public bool reverse;
	public bool go =true;

	void Start()
	{	
		
			if (reverse)
		{
			// Reverse mode starts at the last child.
			num = path.transform.childCount-1;
		}
			else
		{
			num = 0;
		}
	}

	void Update()
	{

		float dist = Vector3.Distance(gameObject.transform.position, path.transform.GetChild(num).position);

		if (go)
		{
			if (dist > minDistance)//move while the waypoint is farther than minDistance
			{
				Move();
			} //check if the other bool are used or not
			else if (!rand)
			{
				if (reverse)
				{
					if (num == 0)
					{
						// Reverse mode wraps from the first child back to the last, so it never
						// stops.
						num = path.transform.childCount -1 ;
					}
					else
					{
						num--;
					}

				}
				else if (num + 1 == path.transform.childCount)
				{
					// Forward mode halts after reaching the last child.
					go =false;
					num = 0;
				}
				else
				{
					num++;
				}

			}
			else
			{
				// The integer Random.Range excludes its maximum, so any child index can come up.
				num = Random.Range(0,path.transform.childCount);
			}


		}

	}

	public void Move()
	{
		gameObject.transform.LookAt(path.transform.GetChild(num).position);
		gameObject.transform.position += gameObject.transform.forward * speed * Time.deltaTime;
		
	}
	
}
