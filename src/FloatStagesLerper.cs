using System;
using UnityEngine;
using System.Collections.Generic;

//will lerp between an arbitrary number of stages

public class FloatStagesLerper
{
	//an internal class to hold any information we need to go from one stage to another
	public class Stage
	{
		public float StartValue;
		public float TargetValue;

		public float Duration;
	};

	List<Stage> m_Stages;
	float m_CurrentValue;								//where are we at now
	float m_CurrentTimeInStage;							//what has our elapsed time been so far
	int m_CurrentStageIndex;								//which section of the stages are we on

	System.Func<float, float, float, float> m_LerpFunction;		//the types of lerp we are doing.  This is a function pointer


	//--------------------------------------------------------------------------
	public FloatStagesLerper(int stageCount, System.Func<float, float, float, float> lerpFunction)
	{
		m_LerpFunction = lerpFunction;

		m_Stages = new List<Stage>();
		// Stages must exist up front, because StartAt writes to stage 0 and AddStage reads the
		// last stage.
		m_Stages.EnlargeNew(stageCount);
	}

	//--------------------------------------------------------------------------
	public FloatStagesLerper(int stageCount)
		: this(stageCount, Mathf.Lerp)
	{
	}

	//--------------------------------------------------------------------------
	public float Value
	{
		get 
		{ 
			return m_CurrentValue; 
		}
	}

	//--------------------------------------------------------------------------
	public bool IsAtEnd
	{
		get 
		{ 
			// True once Update has run past the final stage, after which Value holds the last
			// target.
			return (m_CurrentStageIndex >= m_Stages.Count); 
		}
	}

	//--------------------------------------------------------------------------
	public bool IsAtBeginning
	{
		get 
		{ 
			return (m_CurrentStageIndex == 0 && m_CurrentTimeInStage == 0); 
		}
	}

	//--------------------------------------------------------------------------
	//this will add a new stage to the stages.  It will have the target value and duration as given.
	//it will use whatever the last target value was as its "starting value".
	public void AddStage(float targetValue, float duration)
	{
		Stage newStage = new Stage();

		newStage.TargetValue = targetValue;
		newStage.Duration = duration;
		// Chains from the previous target, so a list with no stages throws here.
		newStage.StartValue = m_Stages.Last().TargetValue;

		m_Stages.Add(newStage);
	}

	//--------------------------------------------------------------------------
	//this acts a setter for the stage information.  It allows us to continually change the positions during runtime.
	public void SetStage(int index, float target, float duration)
	{
		m_Stages[index].TargetValue = target;
		m_Stages[index].Duration = duration;

		// Keeps the following stage starting where this one now ends, so the chain stays
		// continuous.
		if ( index < m_Stages.Count - 1 )
		{
			m_Stages[index + 1].StartValue = target;
		}
	}

	//--------------------------------------------------------------------------
	//start lerping, but start from our current value as the initial value of any stages after the first one
	public void StartAtCurrent()
	{
		StartAt(m_CurrentValue);
	}

	//--------------------------------------------------------------------------
	//start lerping, but force our current value to be at the "starting value" given.  Will also set the first stages starting value
	//to be this one.  This will cause all following stages to use their current target values as their start values.
	public void StartAt(float startingValue)
	{
		m_CurrentValue = startingValue;
		// Only stage 0 takes the given value; later stages still start at their predecessor's
		// target.
		m_Stages[0].StartValue = startingValue;

		Start();
	}

	//--------------------------------------------------------------------------
	//start the lerp over
	public void Start()
	{
		m_CurrentTimeInStage = 0;
		m_CurrentStageIndex = 0;
	}

	//--------------------------------------------------------------------------
	//will go through as many stages as the dt+time in stage say we pass.  This allows us to overlap stages arbitrarily.  Useful if we're going super fast
	public void Update(float deltaTime)
	{
		// Carries leftover time into later stages, e.g. stages of 1s and 2s with dt 1.5 end 0.5s
		// into the second stage.
		while (deltaTime > 0.0f && m_CurrentStageIndex < m_Stages.Count)
		{
			Stage stage = m_Stages[m_CurrentStageIndex];

			m_CurrentTimeInStage += deltaTime;
			//if our time in this stage ends up being past the duration
			if (m_CurrentTimeInStage > stage.Duration)
			{
				//figure out how much time is left over past that stage
				deltaTime = m_CurrentTimeInStage - stage.Duration;

				//go to the next stage
				m_CurrentStageIndex++;
				// Resets to zero, but the surplus is added back on the next loop pass through
				// deltaTime.
				m_CurrentTimeInStage = 0;
			}
			else
			{
				deltaTime = 0;
			}
		}

		UpdateCurrentValue();
	}

	//--------------------------------------------------------------------------
	//internal function that does the final lerp of the action.
	private void UpdateCurrentValue()
	{
		if (m_CurrentStageIndex < m_Stages.Count)
		{
			Stage stage = m_Stages[m_CurrentStageIndex];
			// A stage with zero duration is always skipped by Update, since any positive time
			// exceeds it.
			m_CurrentValue = m_LerpFunction(stage.StartValue, stage.TargetValue, m_CurrentTimeInStage / stage.Duration);
		}
		else
		{
			//it's past our stages!  go to the last one
			m_CurrentValue = m_Stages.Last().TargetValue;
		}
	}
};
