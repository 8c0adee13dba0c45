/*
 * Forces one render queue value (3000 unless set in the inspector) onto this object's material
 * and, recursively, onto every descendant's material, and sets the MeshRenderer sorting order to
 * 50, both in Awake and before each render.
 */
using UnityEngine;

[AddComponentMenu("Rendering/SetRenderQueue")]

public class SetRenderQueue : MonoBehaviour {
	
	[SerializeField] protected int m_queues= 3000;
	
	private void OnPreRender() {	
		GetComponent<MeshRenderer>().sortingOrder = 50;	
		GetComponent<Renderer>().material.renderQueue = m_queues;
		ChildOrder(transform, m_queues);
	}
	
	protected void Awake () {
		GetComponent<MeshRenderer>().sortingOrder = 50;	
		GetComponent<Renderer>().material.renderQueue = m_queues;	
		ChildOrder(transform, m_queues);
	}
	
	/// <summary>
	/// Only this object's own material is reset here; children keep whatever queue they already
	/// have.
	/// </summary>
	protected void OnSpawned() {
		GetComponent<Renderer>().material.renderQueue = m_queues;
	}
	private void ChildOrder(Transform root, int order)
	{
		foreach(Transform child in root)
		{
			child.GetComponent<Renderer>().material.renderQueue = order;
			ChildOrder(child, order);
		}
	}
}
