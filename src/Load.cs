/*
 * Loads the Title scene as soon as this object starts.
 */
using UnityEngine;

public class Load : MonoBehaviour
{
	void Start()
	{
		Application.LoadLevel("Title");
	}
	
	void Update()
	{
	}
	
};
