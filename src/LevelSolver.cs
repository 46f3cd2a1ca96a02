/*
 * Plays levels automatically to check that they can be solved. On awake it tests either the
 * current level alone or every level from it up to 600. Each level is reloaded through a scene
 * transition and its popups are removed. Every active Hint is then touched through the default
 * shape group's fire manager until the level reports game over, which counts as a failure, or
 * completion.
 */
using Pelnelin;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

[UnitySingleton( UnitySingletonAttribute.Type.CreateOnNewGameObject )]
public class LevelSolver : UnitySingleton<LevelSolver>
{

	/// <summary>
	/// Set while a level loads and its popups are removed, and cleared just before touching begins.
	/// </summary>
	public static bool									solverWait;
	public static bool									testAll = false;
	/// <summary>
	/// Reset at the start of each level, so the count is per level.
	/// </summary>
	private static int									numberOfFailedTest;

	private class TestParameter
	{
		public float			delay;
		public Vector2			offset;
		public				TestParameter(float delay, Vector2 offset)
		{
			this.delay		= delay;
			this.offset		= offset;
		}
		public override string ToString()
		{
			return "Delay: " + delay + " Offset: " + offset;
		}
	}


	protected override void OnAwake()
	{
		TornevelData.AdsRemoved = true;


		if (testAll)
		{
			StartCoroutine( TestAll() );
		}
		else
		{
			StartCoroutine( TestLevel( CustomSceneManager.CurrentLevel ) );
		}
	}

	static IEnumerator TestAll()
	{
		for (int i = CustomSceneManager.CurrentLevel; i <= 600; i++)
		{
			yield return TestLevel( i );
		}
	}

	static IEnumerator TestLevel( int levelNo )
	{
		// Each entry is one run of the level. This single case touches each hint at its exact
		// position without any delay.
		TestParameter[] testCases = {
			new TestParameter( 0.0f, new Vector2( 0f, 0f ) ),
		};


		numberOfFailedTest = 0;

		for (int i = 0; i < testCases.Length; i++)
		{
			// Every case reloads the level, so each run starts from a fresh state.
			solverWait = true;

			yield return OpenLevel( levelNo );
			ClosePopups();
			yield return null;

			solverWait = false;
			yield return TestCase( levelNo, testCases[i] );
		}

		if (numberOfFailedTest > 0)
		{
			Debug.LogWarning( "Level: " + levelNo + " failed: " + testCases.Length + "/" + numberOfFailedTest );
		}
	}

	static IEnumerator TestCase( int levelNo, TestParameter testParameter )
	{
		DalEvent<Hint.EventShow>.Fire();

		Hint[]									hints;
		DalEvent<Level.EventGameOver>.WaitForEvent		waitGameOver;
		DalEvent<Level.EventComplete>.WaitForEvent		waitLevelComplete;

		WaitForFixedUpdate						waitFixed;

		hints				= FindObjectsOfType<Hint>();

		waitGameOver		= new DalEvent<Level.EventGameOver>.WaitForEvent();
		waitLevelComplete	= new DalEvent<Level.EventComplete>.WaitForEvent();
		waitFixed			= new WaitForFixedUpdate();

		while (waitGameOver.keepWaiting && waitLevelComplete.keepWaiting)
		{
			bool				touchSent;

			touchSent			= false;
			for (int i = 0; i < hints.Length; i++)
			{
				if (hints[i].Active)
				{
					// The delay is waited out in fixed steps, and only before the first touch of a
					// pass.
					if (!touchSent && testParameter.delay > 0.0f)
					{
						yield return WaitFixed( testParameter.delay );
					}
					touchSent	|= SendTouchSignal( hints[i], testParameter.offset );
				}
			}
			if (!touchSent)
			{
				yield return waitFixed;
			}
		}

		hints					= null;

		// Game over is checked first, so a case that saw both events counts as failed.
		if (!waitGameOver.keepWaiting)
		{
			Debug.LogError( "Level: " + levelNo + " failed at test: " + testParameter.ToString() );
			numberOfFailedTest++;
		}
		else if (!waitLevelComplete.keepWaiting)
		{
			Debug.Log( "Level: " + levelNo + " Passed " + testParameter.ToString() );
		}
	}

	/// <summary>
	/// Adds fixedDeltaTime once per fixed step until the total reaches time, so it can overshoot.
	/// For example, 0.05 with a 0.02 step waits three steps, which is 0.06 seconds.
	/// </summary>
	static IEnumerator WaitFixed( float time )
	{
		WaitForFixedUpdate			wait;
		float						timer;

		wait						= new WaitForFixedUpdate();
		timer						= 0.0f;

		while (timer < time)
		{
			timer					+= Time.fixedDeltaTime;
			yield return wait;
		}
	}

	/// <summary>
	/// Projects the offset hint position to screen space with the main camera and hands that point
	/// to the fire manager. Returns false for a null hint or an unhandled touch.
	/// </summary>
	public static bool SendTouchSignal( Hint hint, Vector2 offset )
	{
		if (hint == null)
		{
			Debug.Log( "Hint null" );
			return false;
		}

		Vector3						position;
		Vector2						touchPoint;
		bool						handled;

		position					= hint.transform.position + new Vector3( offset.x, offset.y, 0.0f );
		touchPoint					= (Vector2)Camera.main.WorldToScreenPoint( position );
		handled						= ShapeGroup.GetShapeGroup( ShapeGroup.Id.Default ).FireManager.HandleTouch( touchPoint );

		if (!handled)
		{
			Debug.LogError( "Hint timing is too early" );
		}

		return handled;
	}

	public static void ClosePopups()
	{
		Popup[]						activePopups;

		// Clean up popups
		activePopups				= FindObjectsOfType<Popup>();
		foreach (var popup in activePopups)
		{
			// Destroy completes at the end of the frame, and TestLevel yields one frame after this
			// call.
			Destroy( popup.gameObject );
			Debug.Log( "Popup: " + popup.name );
		}
	}

	public static bool solverActive = false;

	void OnEnable()
	{
		solverActive			= true;
	}

	void OnDisable()
	{
		solverActive			= false;
	}


	static IEnumerator OpenLevel(int levelNo)
	{
		CustomSceneManager.DoTransition(GetTransition(levelNo));
		while(CustomSceneManager.TransitionFlag)
			yield return null;
		yield return null;
	}

	/// <summary>
	/// Uses a fixed default pack name when no pack is current, and reloads the Game scene at the
	/// requested level.
	/// </summary>
	static TransitionInfo GetTransition(int levelNo)
	{
		string	packName;
		packName = CustomSceneManager.CurrentPack;
		if (string.IsNullOrEmpty(packName))
		{
			packName = "journey_pack";
		}
		
		return new TransitionInfo(TransitionInfo.Direction.LeftToRight, "Game", "Game", levelNo, packName);
	}
}
