/*
 * Holds one level's saved progress: four objective flags, an unlocked flag, a completed flag and a
 * points total. It reads and writes them as a fixed-order binary record. Merging another record
 * with AddData can only raise progress, because flags are OR-ed together and the higher points
 * total is kept.
 */
using System;
using UnityEngine;
using System.IO;
using RenvoTec;

[Serializable]
public class LevelData : IDravatroSerializable
{
	/// <summary>
	/// Indexed by the integer value of ProgressionManager.ObjectiveType. The constructor and Reset
	/// size it to four, and the binary format reads and writes exactly four entries.
	/// </summary>
	public bool[] m_Objectives;
	public bool m_LevelUnlocked;
	public bool m_LevelCompleted;
	public int m_TotalPoints;

	public LevelData()
	{
		m_Objectives = new bool[4];
	}

	public void ValidateStar(ProgressionManager.ObjectiveType i_Objective)
	{
		// The objective's enum value is used directly as the array index, so it must be between 0
		// and 3.
		m_Objectives[(int)i_Objective] = true;
	}

	public void SetUnlocked()
	{
		m_LevelUnlocked = true;
	}
	
	public void SetCompleted()
	{
		// Completion is recorded only on a level that is already unlocked; on a locked level the
		// call does nothing.
		if(m_LevelUnlocked)
			m_LevelCompleted = true;
		
	}

	public void SetPoints(int i_Points)
	{
		m_TotalPoints = i_Points;
	}
	
	public void Retry()
	{
		
	}
	
	public void Reset()
	{
		// Clears objectives and completion but leaves the unlocked flag and the points total
		// unchanged.
		m_Objectives = new bool[4];
		m_LevelCompleted = false;
	}
	
	public bool ObjectiveComplete(ProgressionManager.ObjectiveType i_Objective)
	{
		return m_Objectives[(int)i_Objective];
	}
	
	public void AddData(LevelData i_LevelData)
	{
		// Loops over this record's length, so the other record needs at least as many entries;
		// e.g. objectives {T,F,F,F} merged with {F,T,F,F} give {T,T,F,F}, and points 120 against
		// 90 keep 120.
		for(int i = 0; i < m_Objectives.Length; i++)
		{
			m_Objectives[i] |= i_LevelData.m_Objectives[i];
		}
		
		m_LevelUnlocked |= i_LevelData.m_LevelUnlocked;
		m_LevelCompleted |= i_LevelData.m_LevelCompleted;
		
		if(i_LevelData.m_TotalPoints > m_TotalPoints)
			m_TotalPoints = i_LevelData.m_TotalPoints;
	}
	
	public int NbObjectivesCompleted()
	{
		int nbCompleted = 0;
		for(int i = 0; i < m_Objectives.Length; i++)
		{
			if(m_Objectives[i])
				nbCompleted++;
		}
		return nbCompleted;
	}
	
	public IDravatroSerializable ReadBinary(BinaryReader i_Stream)
	{
		// Order must match WriteBinary exactly: four objectives, unlocked, completed, then points.
		// The array must already hold four entries because each value is read into it by
		// reference.
		DravatroSerializer<bool>.Read(i_Stream, ref m_Objectives[0]);
		DravatroSerializer<bool>.Read(i_Stream, ref m_Objectives[1]);
		DravatroSerializer<bool>.Read(i_Stream, ref m_Objectives[2]);
		DravatroSerializer<bool>.Read(i_Stream, ref m_Objectives[3]);
		DravatroSerializer<bool>.Read(i_Stream, ref m_LevelUnlocked);
		DravatroSerializer<bool>.Read(i_Stream, ref m_LevelCompleted);
		DravatroSerializer<int>.Read(i_Stream, ref m_TotalPoints);
		return this;
	}

	public void WriteBinary(BinaryWriter i_Output)
	{
		DravatroSerializer<bool>.Write(i_Output, m_Objectives[0]);
		DravatroSerializer<bool>.Write(i_Output, m_Objectives[1]);
		DravatroSerializer<bool>.Write(i_Output, m_Objectives[2]);
		DravatroSerializer<bool>.Write(i_Output, m_Objectives[3]);
		DravatroSerializer<bool>.Write(i_Output, m_LevelUnlocked);
		DravatroSerializer<bool>.Write(i_Output, m_LevelCompleted);
		DravatroSerializer<int>.Write(i_Output, m_TotalPoints);
	}
}
