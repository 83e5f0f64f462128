/*
 * Represents one board cell's view and flags: background and cover sprites, a debug label, grid
 * position and free, active and fillable state.
 */
using UnityEngine;

public class MatrixCell : MonoBehaviour {
	public tk2dTextMesh testLabel;
	public tk2dSprite backgroundSprite;
	public tk2dSprite coverSprite;
	
	int _coverType = -1;
	public int coverType {
		get {
			return _coverType;
		}
	}

	public bool _isFree = true;
	/// <summary>
	/// Setting false turns the debug label red; setting true leaves the colour as it was.
	/// </summary>
	public bool isFree {
		get {
			return _isFree;
		}
		set {
			_isFree = value;
			if (!_isFree) {
				testLabel.color = Color.red;
			}
		}
	}

	bool _isActive = true;
	public bool isActive {
		get {
			return _isActive;
		}
		set {
			// Deactivating hides the background and clears the cover via setCover(-1), which also
			// marks the cell free.
			_isActive = value;
			if (!_isActive) {
				backgroundSprite.gameObject.SetActive(false);
				setCover (-1);
			} else {
				backgroundSprite.gameObject.SetActive(true);
			}
		}
	}


	bool _canBeFilled = true;
	public bool canBeFilled {
		get {
			return _canBeFilled;
		}
		set {
			_canBeFilled = value;
		}
	}

	int _columnId = -1;
	public int columnId {
		get {
			return _columnId;
		}
		set {
			_columnId = value;
		}
	}

	int _rowId = -1;
	public int rowId {
		get {
			return _rowId;
		}
		set {
			_rowId = value;
		}
	}

	int _index = -1;
	public int index {
		get {
			return _index;
		}
		set {
			// The setter also writes the index into the debug label, so testLabel must be assigned
			// first.
			_index = value;
			testLabel.text = _index.ToString();
		}
	}

	void Start () {
		testLabel.color = Color.green;
	}

	public void setSquareType (int type) {
		backgroundSprite.SetSprite("squareType_" + type.ToString());
	}

	/// <summary>
	/// -1 hides the cover and sets _isFree directly, bypassing the isFree setter's colour change;
	/// any other value shows sprite cover_&lt;type&gt;, so 2 shows cover_2.
	/// </summary>
	public void setCover (int type) {
		_coverType = type;
		if (type == -1) {
			coverSprite.gameObject.SetActive(false);
			_isFree = true;
		}
		else {
			coverSprite.gameObject.SetActive(true);
			coverSprite.SetSprite("cover_" + _coverType.ToString());
		}
	}
	
	void Update () {
	
	}
}
