/*
 * The auto-assembly settings on the main object: which phases (tables) the automatic assembly
 * run goes through (IsPhaseAllow), and which of them get a disassembly table in the Assemble task
 * (IsPhaseCreate). Every phase is on until it is switched off.
 */
using System.Collections.Generic;
using UnityEngine;

public class AssembleWinow : MonoBehaviour
{
	/// <summary>
	/// 不参与自动装配、不生成拆卸表的阶段
	/// </summary>
	public List<int> phaseOff = new List<int>();
	public List<int> phaseCreateOff = new List<int>();

	public bool IsPhaseAllow(int phase_index)
	{
		return !phaseOff.Contains(phase_index);
	}

	public bool IsPhaseCreate(int phase_index)
	{
		return !phaseCreateOff.Contains(phase_index);
	}
}
