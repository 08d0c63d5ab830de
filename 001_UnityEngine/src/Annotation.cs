/*
 * Stores one annotation's id, text, node ids, user name and date. With insert set, the constructor
 * also hands everything except the id to the SpecsDB component on the scene object named SpecsDB.
 */
using UnityEngine;
using System.Collections.Generic;

public class Annotation : ScriptableObject {
	public int id;
	public string body;
	public List<int> nodes; //node id's
	public string userName;
	public string date;
	
	public Annotation(int _id, string _body, List<int> _nodes, string _userName, string _date, 
	                               bool insert){
		id = _id;
		body			= _body;
		nodes			= _nodes;
		userName 	= _userName;
		date 			= _date;

		if (insert) {		
			GameObject specsDb = GameObject.Find ("SpecsDB");
			SpecsDB specsDbScript = specsDb.GetComponent<SpecsDB> ();
			specsDbScript.insertAnnotation (_body, _nodes, _userName, _date);
		}

	}
}
