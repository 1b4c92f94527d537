using UnityEngine;

/// <summary>
/// Swaps labels to the Noto font for Russian and rescales them through their transforms.
/// </summary>
public class FontManager : MonoBehaviour {

	public static FontManager Instance;

	public UIFont m_charlemagneStdBoldFont;
	public UIFont m_daunPenhFont;
	public UIFont m_arialFont;
	public UIFont m_notoSerifRegularFont;

	public UILabel [] m_charlemagneStdBoldLabels;
	public UILabel [] m_daunPenhLabels;
	public UILabel [] m_arialLabels;

	private Vector3 [] m_charlemagneStdBolDimensions;

	private Vector3 [] m_daunPenhFontDimensions;
	private Vector3[] m_daunPenhInitPos;

	private Vector3 [] m_arialDimensions;

	/// <summary>
	/// Example: a Charlemagne label of scale 12 becomes 14 and a Daun Penh label of 20 becomes 12.
	/// </summary>
	private const float m_notoToCharlemagneRatio = 7f/6f;
	private const float m_notoToDaunPenhRatio = 3f/5f;
	private const float m_notoToArialRatio = 7f/6f;


	// Use this for initialization
	void Awake () {
		Instance = this;
		// Arrays must exist before sizes are stored, and sizes must be stored before any switch so
		// they hold the unscaled values.
		InitFontArrays();
		InitFontSizes();

		// at start of game, if the current lanaguge is russian
		if (Localization.instance.currentLanguage == "Russian") {
			// Needs Localization.instance set before this Awake runs.
			SwitchFontsToRussian();
		}
	}

	private void InitFontArrays(){
		// The Inspector label arrays must be assigned, since their Length sizes these.
		m_charlemagneStdBolDimensions = new Vector3[m_charlemagneStdBoldLabels.Length];
		m_daunPenhFontDimensions = new Vector3[m_daunPenhLabels.Length];
		m_arialDimensions = new Vector3[m_arialLabels.Length];
		m_daunPenhInitPos = new Vector3[m_daunPenhLabels.Length];
	}

	private void InitFontSizes(){
		for( int i = 0; i < m_charlemagneStdBoldLabels.Length; ++i ){
			// Null slots keep a stored size of Vector3.zero.
			if(m_charlemagneStdBoldLabels[i] != null){
				m_charlemagneStdBolDimensions[i] = m_charlemagneStdBoldLabels[i].transform.localScale; //if you are trying to scale using PIXEL values set font size to 1, then use transform to scale to make it easier
			}
		}
		for( int i = 0; i < m_daunPenhLabels.Length; ++i ){
			if(m_daunPenhLabels[i] != null){
				m_daunPenhFontDimensions[i] = m_daunPenhLabels[i].transform.localScale; //if you are trying to scale using PIXEL values set font size to 1, then use transform to scale to make it easier
				m_daunPenhInitPos[i] = m_daunPenhLabels[i].transform.localPosition;
			}
		}
		for( int i = 0; i < m_arialLabels.Length; ++i ){
			if(m_arialLabels[i] != null){
				m_arialDimensions[i] = m_arialLabels[i].transform.localScale; //if you are trying to scale using PIXEL values set font size to 1, then use transform to scale to make it easier
			}
		}
	}

	public void SwitchFontsToRussian(){
		// change font material
		foreach( UILabel text in m_charlemagneStdBoldLabels){
			if(text != null) text.font = m_notoSerifRegularFont;
		}
		foreach( UILabel text in m_daunPenhLabels){
			if(text != null) text.font = m_notoSerifRegularFont;
		}
		foreach( UILabel text in m_arialLabels){
			if(text != null) text.font = m_notoSerifRegularFont;
		}
		SwitchSizeForRussian();
	}

	private void SwitchSizeForRussian(){
		for( int i = 0; i < m_charlemagneStdBoldLabels.Length; ++i ){
			// Scaling from stored originals, not the current scale, keeps repeated switches from
			// compounding.
			if(m_charlemagneStdBoldLabels[i] != null) m_charlemagneStdBoldLabels[i].transform.localScale = m_charlemagneStdBolDimensions[i]*m_notoToCharlemagneRatio; //if you are trying to scale using PIXEL values set font size to 1, then use transform to scale to make it easier
		}
		for( int i = 0; i < m_daunPenhLabels.Length; ++i ){
			if(m_daunPenhLabels[i] == null) continue;
			m_daunPenhLabels[i].transform.localScale = m_daunPenhFontDimensions[i]*m_notoToDaunPenhRatio; //if you are trying to scale using PIXEL values set font size to 1, then use transform to scale to make it easier
			// Labels tagged "immovable" keep their position; the others are lifted 10 units.
			if(!m_daunPenhLabels[i].CompareTag("immovable")){
				// Offset from the initial position so repeated calls do not accumulate.
				m_daunPenhLabels[i].transform.localPosition = m_daunPenhInitPos[i] + 10f*Vector3.up;
			}
		}
		for( int i = 0; i < m_arialLabels.Length; ++i ){
			if(m_arialLabels[i] != null) m_arialLabels[i].transform.localScale = m_arialDimensions[i]*m_notoToArialRatio; //if you are trying to scale using PIXEL values set font size to 1, then use transform to scale to make it easier
		}
	}

	public void SwitchFontsBack(){
		// change font material
		foreach( UILabel text in m_charlemagneStdBoldLabels){
			text.font = m_charlemagneStdBoldFont;
		}
		foreach( UILabel text in m_daunPenhLabels){
			text.font = m_daunPenhFont;
		}
		foreach( UILabel text in m_arialLabels){
			text.font = m_arialFont;
		}
		SwitchSizeBack();
	}

	
	private void SwitchSizeBack(){
		for( int i = 0; i < m_charlemagneStdBoldLabels.Length; ++i ){
			// Restores the values recorded in InitFontSizes.
			m_charlemagneStdBoldLabels[i].transform.localScale = m_charlemagneStdBolDimensions[i]; //if you are trying to scale using PIXEL values set font size to 1, then use transform to scale to make it easier
		}
		for( int i = 0; i < m_daunPenhLabels.Length; ++i ){
			m_daunPenhLabels[i].transform.localScale = m_daunPenhFontDimensions[i]; //if you are trying to scale using PIXEL values set font size to 1, then use transform to scale to make it easier
			// Applies to "immovable" labels too, which restores their unchanged start position.
			m_daunPenhLabels[i].transform.localPosition = m_daunPenhInitPos[i];
		}
		for( int i = 0; i < m_arialLabels.Length; ++i ){
			m_arialLabels[i].transform.localScale = m_arialDimensions[i]; //if you are trying to scale using PIXEL values set font size to 1, then use transform to scale to make it easier
		}
	}


}
