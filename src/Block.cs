using System.Linq;
using UnityEngine;

/// <summary>
/// The stage's 5 x 5 board, centred on the origin.
/// </summary>
public class Block : MonoBehaviour
{
	private const int SIZE = 5;
	// Width and height of the pieces, handed out in turn.
	private static readonly int[,] PIECES = { { 1, 1 }, { 2, 1 }, { 1, 2 }, { 2, 2 }, { 3, 1 }, { 1, 3 } };

	private int[,] board = new int[SIZE, SIZE];
	private int piece;
	private int rate = 1;
	private bool finished;
	private StageManager stageManager;

	void Start()
	{
		stageManager = GameObject.Find ("StageManager").GetComponent<StageManager> ();
	}

	void Update()
	{
		if (finished || !Input.GetMouseButtonDown (0))
			return;

		Vector2 pos = Utils.ToWorld (Input.mousePosition);
		int x = Mathf.FloorToInt (pos.x + SIZE / 2.0f);
		int y = Mathf.FloorToInt (pos.y + SIZE / 2.0f);
		if (!Put (x, y, false))
			return;

		Put (x, y, true);
		piece = (piece + 1) % PIECES.GetLength (0);
		PlaySe (GameDefine.SE_PUT);

		// Full rows and columns are cleared in a copy, so a cell in both counts once.
		int[,] erased = Utils.Copy (board);
		for (int i = 0; i < SIZE; i++)
			for (int j = 0; j < SIZE; j++)
				if (Enumerable.Range (0, SIZE).All (k => board [k, j] == 1) || Enumerable.Range (0, SIZE).All (k => board [i, k] == 1))
					erased [i, j] = 0;
		int count = board.Cast<int> ().Sum () - erased.Cast<int> ().Sum ();
		board = erased;
		if (0 < count)
		{
			PlaySe (GameDefine.SE_ERASE);
			stageManager.AddScore (count * 10 * rate);
		}

		for (y = SIZE - 1; 0 <= y; y--)
			Debug.Log (string.Concat (Enumerable.Range (0, SIZE).Select (i => board [i, y] == 0 ? "." : "#")));
		Debug.Log ("next=" + PIECES [piece, 0] + "x" + PIECES [piece, 1]);

		if (!finished && !Enumerable.Range (0, SIZE * SIZE).Any (n => Put (n % SIZE, n / SIZE, false)))
		{
			finished = true;
			StartCoroutine (stageManager.DoGameOver ());
		}
	}

	// Whether the piece fits at x, y; with fill, it is put there.
	bool Put(int x, int y, bool fill)
	{
		for (int i = x; i < x + PIECES [piece, 0]; i++)
			for (int j = y; j < y + PIECES [piece, 1]; j++)
			{
				if (i < 0 || j < 0 || SIZE <= i || SIZE <= j || board [i, j] != 0)
					return false;
				board [i, j] = fill ? 1 : 0;
			}
		return true;
	}

	void PlaySe(string name)
	{
		if (Data.instance.isSoundOn)
			Sound.PlaySe (name);
	}

	public void SetClear()
	{
		finished = true;
	}

	public void SetScoreX2()
	{
		rate = 2;
	}
}
