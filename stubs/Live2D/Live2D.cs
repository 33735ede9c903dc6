// Stand-in for the Live2D sample layer (LAppLive2DManager, LAppModelProxy): no models are drawn; it keeps what it was asked for.
using UnityEngine;

public class LAppLive2DManager
{
	static LAppLive2DManager instance;

	public static LAppLive2DManager Instance
	{
		get
		{
			if (instance == null)
				instance = new LAppLive2DManager();
			return instance;
		}
	}

	public int CurrentModel { get; private set; }
	public string Expression { get; private set; }
	public string Motion { get; private set; }

	public void ChangeModel(int index)
	{
		CurrentModel = index;
	}

	public void setE(string expression)
	{
		Expression = expression;
	}

	public void setM(string motion)
	{
		Motion = motion;
	}
}

public class LAppModelProxy : MonoBehaviour
{
}
