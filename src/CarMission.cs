/*
 * Treats each object tagged BusDuration as a stop, keeps only the current stop and its collider
 * active, and turns an arrow toward it. Stopping in the active stop's trigger with the door open
 * repairs damage, changes passengers, pays money and experience, saves both to PlayerPrefs and
 * selects the next stop.
 */
using System;
using UnityEngine;

[Serializable]
public class CarMission : MonoBehaviour
{
	public GameObject[] _busDurations;

	public CarMain carMainScript;

	private CarPlayer carPlayerScript;

	public Transform Arrow;

	private int _currentDuration;

	private float DistanceArrow;

	private bool isComplated;

	public Animator anim;

	public CarMission()
	{
		DistanceArrow = 15f;
	}

	public virtual void Awake()
	{
		carPlayerScript = (CarPlayer)transform.GetComponent(typeof(CarPlayer));
	}

	public virtual void Start()
	{
		_busDurations = GameObject.FindGameObjectsWithTag("BusDuration");
		isComplated = true;
		MissionSelect();
	}

	public virtual void Update()
	{
		anim.SetBool("Stop", true);
		// Within 15 units the arrow is hidden; farther away it aims at the stop's x and z at its
		// own height, so it turns only horizontally.
		float distance = (_busDurations[_currentDuration].transform.position - Arrow.position).magnitude;
		if (distance < DistanceArrow)
		{
			Arrow.gameObject.SetActive(false);
			return;
		}
		Arrow.gameObject.SetActive(true);
		Vector3 position = _busDurations[_currentDuration].transform.position;
		Arrow.LookAt(new Vector3(position.x, Arrow.position.y, position.z));
	}

	public virtual void GetDuration()
	{
	}

	public virtual void MissionComplated()
	{
		int boarding = UnityEngine.Random.Range(0, 10);
		// Integer Random.Range excludes its maximum, so 0 to one fewer than the current count
		// leave, and none leave when the count is 0. Then 0 to 9 board; with 4 boarding, Para
		// rises by 8 and Exp by 80.
		carPlayerScript.oyuncu.MevcutYolcu -= UnityEngine.Random.Range(0, carPlayerScript.oyuncu.MevcutYolcu);
		carPlayerScript.oyuncu.MevcutYolcu += boarding;
		carPlayerScript.oyuncu.Para += boarding * 2;
		carPlayerScript.oyuncu.Exp += boarding * 2 * 10;
		carPlayerScript.Sure = 120;
		PlayerPrefs.SetInt("Para", carPlayerScript.oyuncu.Para);
		PlayerPrefs.SetInt("Exp", carPlayerScript.oyuncu.Exp);
		MissionSelect();
	}

	public virtual void MissionSelect()
	{
		// Start calls this with index 0, so the first stop shown is index 1; with three stops the
		// order is 1, 2, 0, 1.
		if (_currentDuration >= _busDurations.Length - 1)
		{
			_currentDuration = 0;
		}
		else
		{
			_currentDuration++;
		}
		for (int i = 0; i < _busDurations.Length; i++)
		{
			if (i == _currentDuration)
			{
				BoxCollider boxCollider = (BoxCollider)_busDurations[_currentDuration].GetComponent(typeof(BoxCollider));
				boxCollider.enabled = true;
				_busDurations[_currentDuration].SetActive(true);
				continue;
			}
			BoxCollider otherCollider = (BoxCollider)_busDurations[i].GetComponent(typeof(BoxCollider));
			otherCollider.enabled = false;
			_busDurations[i].SetActive(false);
		}
	}

	public virtual void OnTriggerStay(Collider col)
	{
		// After a payout it pays again only once the car has left a stop trigger, so staying inside
		// cannot pay twice.
		if (isComplated && col.tag == "BusDuration")
		{
			if (carMainScript.CarSpeed != 0)
			{
				return;
			}
			if (!carPlayerScript.isKapi)
			{
				carPlayerScript.Msg(carPlayerScript.KapiOn, "GATE", "Open The Door!");
			}
			else
			{
				carMainScript.getDamageRepair();
				MissionComplated();
				isComplated = false;
			}
		}
	}

	public virtual void OnTriggerExit(Collider col)
	{
		if (col.tag == "BusDuration" && !isComplated)
		{
			Debug.Log("Ayrıldı");
			isComplated = true;
		}
	}

	public virtual void Main()
	{
	}
}
