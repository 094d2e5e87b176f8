/*
 * In Start, sorts a formation's BehaviorTree components into three sets: the leader's trees keyed
 * by group, one secondary-leader tree, and the remaining follower trees.
 */
using UnityEngine;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;

public class Behaviour : MonoBehaviour {

	public GameObject leader;
	public GameObject secondaryLeader;
	private BehaviorTree secondaryLeaderBehaviorTree;
	public GameObject agentGroup;
	private Dictionary<int, BehaviorTree> agentBehaviorTreeGroup = new Dictionary<int, BehaviorTree>();
	private List<BehaviorTree> agents = new List<BehaviorTree>();
	// Use this for initialization
	public void Start () {
		BehaviorTree[] leaderBehaviorTrees = leader.GetComponents<BehaviorTree>();
		for (int i = 0; i < leaderBehaviorTrees.Length; ++i) {
			// Dictionary.Add throws if two of the leader's trees share a Group number.
			agentBehaviorTreeGroup.Add(leaderBehaviorTrees[i].Group, leaderBehaviorTrees[i]);
		}
		leaderBehaviorTrees = secondaryLeader.GetComponents<BehaviorTree>();
		for (int i = 0; i < leaderBehaviorTrees.Length; ++i) {
			// Takes the last tree with a nonzero Group; if none has one, the field stays null.
			if (leaderBehaviorTrees[i].Group != 0) {
				secondaryLeaderBehaviorTree = leaderBehaviorTrees[i];
			}
		}
		BehaviorTree[] agentBehaviorTrees = agentGroup.GetComponentsInChildren<BehaviorTree>();
		for (int i = 0; i < agentBehaviorTrees.Length; ++i) {
			// Excludes every tree on the leader object but only the chosen secondary tree, so the
			// secondary leader's group-0 trees still join the agents.
			if (agentBehaviorTrees[i].gameObject != leader && !agentBehaviorTrees[i].Equals(secondaryLeaderBehaviorTree)) {
				agents.Add(agentBehaviorTrees[i]);
			}
		}
	}
}
