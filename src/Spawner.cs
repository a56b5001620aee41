/*
 * Places the station objects for the level chosen in AppController.GoToLevel. Awake hides every
 * train object. Start then activates the train for the level, spawns a Station2 copy at a
 * level-specific stopPos entry and, for some levels, shows a fountain. When
 * AppController.IsMidPoint is raised, Update removes that Station2 copy and spawns a Station1 or
 * Station3 at another stopPos entry; levels 10 to 14 also add a Station4. The swap happens once
 * per Spawner instance, guarded by isEntered, and Update clears IsMidPoint in the same frame it
 * sees it.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
	/// <summary>
	/// Station poses read by level index; entries up to 14 are used, so the array needs at least
	/// 15.
	/// </summary>
	public GameObject[] stopPos;
	/// <summary>
	/// Scene trains, of which Start activates one per level. Several levels share a train; for
	/// example, levels 1, 9 and 11 all use train[1].
	/// </summary>
	public GameObject[] train;
	/// <summary>
	/// Shown only for levels 0, 2, 10, 11 and 12.
	/// </summary>
	public GameObject[] fountain;
	/// <summary>
	/// Holds the current station copy: first the Station2 from Start, then its replacement from
	/// Update.
	/// </summary>
	GameObject stop;
	/// <summary>
	/// Extra Station4 copy, created only for levels 10 to 14.
	/// </summary>
	GameObject stop2;
	GameObject midPoint;
	/// <summary>
	/// Set by the first mid-point swap and never cleared, so later raises of IsMidPoint change
	/// nothing.
	/// </summary>
	bool isEntered;
	
	/// <summary>
	/// Runs before Start, so all trains are hidden before Start turns on the one for the level.
	/// </summary>
	void Awake(){
		foreach (GameObject a in train) {
			a.SetActive(false);
				}
	}
	
	void Start ()
	{
		// The levels form one chain. A value outside 0 to 14 matches no branch, so no station or
		// train is placed.
		if (AppController.GoToLevel == 0) {
			
			// Instantiated copies get the (Clone) suffix, which is the name Update searches for.
			stop = Instantiate (Resources.Load ("Station2")) as GameObject;
			train[0].SetActive(true);
			stop.transform.position = stopPos [0].transform.position;
			stop.transform.rotation = stopPos [0].transform.rotation;
			fountain[0].SetActive(true);

		} else if (AppController.GoToLevel == 1) {
			stop = Instantiate (Resources.Load ("Station2")) as GameObject;
			train[1].SetActive(true);
			stop.transform.position = stopPos [1].transform.position;
			stop.transform.rotation = stopPos [1].transform.rotation;
		} else if (AppController.GoToLevel == 2) {
			stop = (Instantiate (Resources.Load ("Station2")) as GameObject);
			train[2].SetActive(true);
			// From level 2 the start index skips ahead: level 2 starts at stopPos[3] and moves to
			// stopPos[4] at the mid point.
			stop.transform.position = stopPos [3].transform.position;
			stop.transform.rotation = stopPos [3].transform.rotation;
			fountain[1].SetActive(true);
		} else if (AppController.GoToLevel == 3) {
			
			stop = (Instantiate (Resources.Load ("Station2")) as GameObject);
			train[3].SetActive(true);
			stop.transform.position = stopPos [5].transform.position;
			stop.transform.rotation = stopPos [5].transform.rotation;
		} else if (AppController.GoToLevel == 4) {
			stop = (Instantiate (Resources.Load ("Station2")) as GameObject);
			train[4].SetActive(true);
			stop.transform.position = stopPos [7].transform.position;
			stop.transform.rotation = stopPos [7].transform.rotation;

		} else if (AppController.GoToLevel == 5) {
			stop = (Instantiate (Resources.Load ("Station2")) as GameObject);
			train[5].SetActive(true);
			stop.transform.position = stopPos [8].transform.position;
			stop.transform.rotation = stopPos [8].transform.rotation;

		} else if (AppController.GoToLevel == 6) {
			stop = (Instantiate (Resources.Load ("Station2")) as GameObject);
			train[6].SetActive(true);
			stop.transform.position = stopPos [9].transform.position;
			stop.transform.rotation = stopPos [9].transform.rotation;

		} else if (AppController.GoToLevel == 7) {
            stop = (Instantiate(Resources.Load("Station2")) as GameObject);
            train[7].SetActive(true);
            stop.transform.position = stopPos [11].transform.position;
			stop.transform.rotation = stopPos [11].transform.rotation;
		} else if (AppController.GoToLevel == 8) {
			stop = (Instantiate (Resources.Load ("Station2")) as GameObject);
			train[8].SetActive(true);
			stop.transform.position = stopPos [13].transform.position;
			stop.transform.rotation = stopPos [13].transform.rotation;
		} else if (AppController.GoToLevel == 9) {
            stop = (Instantiate(Resources.Load("Station2")) as GameObject);
            // Level 9 starts with the same train and pose as level 1.
            train[1].SetActive(true);
            stop.transform.position = stopPos[1].transform.position;
            stop.transform.rotation = stopPos[1].transform.rotation;
		} else if(AppController.GoToLevel==10){
			// Levels 10 to 14 repeat the start setup of levels 0 to 4, using the same train and
			// stopPos; the only difference is that level 11 also shows fountain[1].
			stop = Instantiate (Resources.Load ("Station2")) as GameObject;
            train[0].SetActive(true);
            stop.transform.position = stopPos [0].transform.position;
			stop.transform.rotation = stopPos [0].transform.rotation;
			fountain[0].SetActive(true);
		}else if(AppController.GoToLevel==11){
			
			stop = Instantiate (Resources.Load ("Station2")) as GameObject;
			train[1].SetActive(true);
			stop.transform.position = stopPos [1].transform.position;
			stop.transform.rotation = stopPos [1].transform.rotation;
			fountain[1].SetActive(true);
		}else if(AppController.GoToLevel==12){
			stop = (Instantiate (Resources.Load ("Station2")) as GameObject);
			train[2].SetActive(true);
			stop.transform.position = stopPos [3].transform.position;
			stop.transform.rotation = stopPos [3].transform.rotation;
			fountain[1].SetActive(true);
		}else if(AppController.GoToLevel==13){
			stop = (Instantiate (Resources.Load ("Station2")) as GameObject);
			train[3].SetActive(true);
			stop.transform.position = stopPos [5].transform.position;
			stop.transform.rotation = stopPos [5].transform.rotation;
		}else if(AppController.GoToLevel==14){
			stop = (Instantiate (Resources.Load ("Station2")) as GameObject);
			train[4].SetActive(true);
			stop.transform.position = stopPos [7].transform.position;
			stop.transform.rotation = stopPos [7].transform.rotation;
		}
		
	}

	void Update()
	{
		// Consumes the flag that GamePlayController raises at the midPoint trigger; the swap below
		// runs in the frame the flag is first seen.
		if (AppController.IsMidPoint)
		{
            if (AppController.GoToLevel == 0)
            {
                if (!isEntered)
                {
                    // Find returns only an active object with this exact name, so the swap needs
                    // the Station2 copy from Start to still be active.
                    stop = GameObject.Find("Station2(Clone)");
                    Destroy(stop);
                    // The replacement depends on the level. Levels 0, 3, 4, 5, 9, 12, 13 and 14
                    // get a Station3, and levels 1, 2, 6, 7, 8, 10 and 11 get a Station1.
                    stop = Instantiate(Resources.Load("Station3")) as GameObject;
                    // For level 0, the mid-point station takes the pose Start uses for level 1.
                    stop.transform.position = stopPos[1].transform.position;
                    stop.transform.rotation = stopPos[1].transform.rotation;
                    isEntered = true;
                }

            }
            else if (AppController.GoToLevel == 1)
			{

                if (!isEntered)
                {
                    stop = GameObject.Find("Station2(Clone)");
                    Destroy(stop);
                    stop = Instantiate(Resources.Load("Station1")) as GameObject;
                    stop.transform.position = stopPos[2].transform.position;
                    stop.transform.rotation = stopPos[2].transform.rotation;
                    isEntered = true;
                }
            }
			else if(AppController.GoToLevel == 2) 
			{
				if(!isEntered)
				{
					stop = GameObject.Find("Station2(Clone)");
					Destroy(stop);
					stop = Instantiate(Resources.Load("Station1")) as GameObject;
					stop.transform.position = stopPos[4].transform.position;
					stop.transform.rotation = stopPos[4].transform.rotation;
					isEntered = true;
				}
			}

			else if(AppController.GoToLevel == 3) 
			{
				if(!isEntered)
				{
					stop = GameObject.Find("Station2(Clone)");
					Destroy(stop);
                    stop = Instantiate(Resources.Load("Station3")) as GameObject;
                    stop.transform.position = stopPos[6].transform.position;
					stop.transform.rotation = stopPos[6].transform.rotation;
					isEntered = true;
				}
			}
			
			else if(AppController.GoToLevel == 4) 
			{
				if(!isEntered)
				{
					stop = GameObject.Find("Station2(Clone)");
					Destroy(stop);
					stop =Instantiate(Resources.Load("Station3")) as GameObject;
					stop.transform.position = stopPos[8].transform.position;
					stop.transform.rotation = stopPos[8].transform.rotation;
					isEntered = true;
				}
			}
			else if(AppController.GoToLevel == 5) 
			{
				if(!isEntered)
				{
					stop = GameObject.Find("Station2(Clone)");
					Destroy(stop);
                    stop = Instantiate(Resources.Load("Station3")) as GameObject;
                    stop.transform.position = stopPos[9].transform.position;
					stop.transform.rotation = stopPos[9].transform.rotation;
					isEntered = true;
				}
			}

			else if(AppController.GoToLevel == 6) 
			{
				if(!isEntered)
				{
					stop = GameObject.Find("Station2(Clone)");
					Destroy(stop);
					stop = Instantiate(Resources.Load("Station1")) as GameObject;
					stop.transform.position = stopPos[10].transform.position;
					stop.transform.rotation = stopPos[10].transform.rotation;
					isEntered = true;
				}
			}

			else if(AppController.GoToLevel == 7) 
			{
				if(!isEntered)
				{
					stop = GameObject.Find("Station2(Clone)");
					Destroy(stop);
					stop = Instantiate(Resources.Load("Station1")) as GameObject;
					stop.transform.position = stopPos[12].transform.position;
					stop.transform.rotation = stopPos[12].transform.rotation;
					isEntered = true;
				}
			}

			else if(AppController.GoToLevel == 8) 
			{
				if(!isEntered)
				{
					stop = GameObject.Find("Station2(Clone)");
					Destroy(stop);
					stop = Instantiate(Resources.Load("Station1")) as GameObject;
					stop.transform.position = stopPos[14].transform.position;
					stop.transform.rotation = stopPos[14].transform.rotation;
					isEntered = true;
				}
			}

			else if(AppController.GoToLevel == 9) 
			{
				// Looked up on every pass through this branch, before the isEntered check; the
				// midPt object is hidden only as part of the one-time swap.
				midPoint=GameObject.Find("midPt");
				if(!isEntered)
				{

					midPoint.SetActive(false);
					stop = GameObject.Find("Station2(Clone)");
					Destroy(stop);
                    stop = Instantiate(Resources.Load("Station3")) as GameObject;
                    stop.transform.position = stopPos[6].transform.position;
					stop.transform.rotation = stopPos[6].transform.rotation;
					isEntered = true;
				}
			}
			else if(AppController.GoToLevel == 10) 
			{
				if(!isEntered)
				{
					stop = GameObject.Find("Station2(Clone)");
					Destroy(stop);
					// Levels 10 to 14 reuse the main swap of level N minus 9; for example, level
					// 10 places Station1 at stopPos[2], just as level 1 does.
					stop = Instantiate(Resources.Load("Station1")) as GameObject;
					stop.transform.position = stopPos[2].transform.position;
					stop.transform.rotation = stopPos[2].transform.rotation;
					// Station4 goes to the start pose of level N minus 9: level 10 uses
					// stopPos[1], which is level 1's start, and level 11 uses stopPos[3], which is
					// level 2's.
					stop2 =Instantiate(Resources.Load("Station4")) as GameObject;
					stop2.transform.position = stopPos[1].transform.position;
					stop2.transform.rotation = stopPos[1].transform.rotation;
					isEntered = true;
				}
			}
			
			else if(AppController.GoToLevel == 11) 
			{
				if(!isEntered)
				{
					stop = GameObject.Find("Station2(Clone)");
					Destroy(stop);
					stop = Instantiate(Resources.Load("Station1")) as GameObject;
					stop.transform.position = stopPos[4].transform.position;
					stop.transform.rotation = stopPos[4].transform.rotation;
					stop2 =Instantiate(Resources.Load("Station4")) as GameObject;
					stop2.transform.position = stopPos[3].transform.position;
					stop2.transform.rotation = stopPos[3].transform.rotation;
					isEntered = true;
				}
			}
			else if(AppController.GoToLevel == 12) 
			{
				if(!isEntered)
				{
					stop = GameObject.Find("Station2(Clone)");
					Destroy(stop);
					stop = Instantiate(Resources.Load("Station3")) as GameObject;
					stop.transform.position = stopPos[6].transform.position;
					stop.transform.rotation = stopPos[6].transform.rotation;
					stop2 = Instantiate(Resources.Load("Station4")) as GameObject;
					stop2.transform.position = stopPos[5].transform.position;
					stop2.transform.rotation = stopPos[5].transform.rotation;
					isEntered = true;
				}
			}
			else if(AppController.GoToLevel == 13) 
			{
				if(!isEntered)
				{
					stop = GameObject.Find("Station2(Clone)");
					Destroy(stop);
					stop = Instantiate(Resources.Load("Station3")) as GameObject;
					stop.transform.position = stopPos[8].transform.position;
					stop.transform.rotation = stopPos[8].transform.rotation;
					stop2 = Instantiate(Resources.Load("Station4")) as GameObject;
					stop2.transform.position = stopPos[7].transform.position;
					stop2.transform.rotation = stopPos[7].transform.rotation;
					isEntered = true;
				}
			}
			else if(AppController.GoToLevel == 14) 
			{
				if(!isEntered)
				{
					stop = GameObject.Find("Station2(Clone)");
					Destroy(stop);
					stop = Instantiate(Resources.Load("Station3")) as GameObject;
					stop.transform.position = stopPos[9].transform.position;
					stop.transform.rotation = stopPos[9].transform.rotation;
					stop2 = Instantiate(Resources.Load("Station4")) as GameObject;
					stop2.transform.position = stopPos[8].transform.position;
					stop2.transform.rotation = stopPos[8].transform.rotation;
					isEntered = true;
				}
			}
			// Cleared whether or not a swap happened, including for levels outside 0 to 14, so
			// each raise is handled once.
			AppController.IsMidPoint = false;
		}
	}
}
