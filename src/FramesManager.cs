/*
 * Keeps a wrapping index into Frames: NextFrame advances it and returns to zero after the last
 * frame, GetNextFrame looks at the following frame with the same wraparound, and SetPosNextFrame
 * moves and sets up that frame without advancing the index.
 */
using UnityEngine;

public class FramesManager : SingletonNotPersistent<FramesManager>
{
	public float FrameWidthScale;
	public float BorderWidthScale;
	public FrameBehaviour[] Frames;

	private int _currentFrameIndex;

	public FrameBehaviour GetCurrentFrame()
	{
		return Frames[_currentFrameIndex];
	}

	public void NextFrame()
	{
		if (_currentFrameIndex + 1 < Frames.Length)
		{
			_currentFrameIndex++;
		}
		else
		{
			_currentFrameIndex = 0;
		}
	}

	public FrameBehaviour GetNextFrame()
	{
		FrameBehaviour nextFrame;

		if (_currentFrameIndex + 1 < Frames.Length)
		{
			nextFrame = Frames[_currentFrameIndex + 1];
		}
		else
		{
			nextFrame = Frames[0];
		}

		return nextFrame;
	}

	public void SetPosNextFrame()
	{
		FrameBehaviour nextFrame = GetNextFrame();
		nextFrame.ChangePosOnNextMap();
		nextFrame.SetUpFrame();
	}
}
