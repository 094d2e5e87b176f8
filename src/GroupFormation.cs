/*
 * In Start, collects every BehaviorTree under agentGroup, including any on agentGroup itself, into
 * the agents list, except those on the leader object.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using System.Collections.Generic;

public class GroupFormation : MonoBehaviour {

	public GameObject agentGroup;
	public GameObject leader;
	private List<BehaviorTree> agents = new List<BehaviorTree>();

	// Use this for initialization
	void Start () {
		BehaviorTree[] agentBehaviorTrees = agentGroup.GetComponentsInChildren<BehaviorTree>();
		for (int i = 0; i < agentBehaviorTrees.Length; ++i) {
			if (agentBehaviorTrees[i].gameObject != leader) {
				agents.Add(agentBehaviorTrees[i]);
			}
		}
	}
}
