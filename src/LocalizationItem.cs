/*
 * Fills a text component on its game object with a localized string, font and size, looked up by
 * key for the device language. Each SetText overload picks the language, finds a uGUI Text,
 * EasyFontTextMesh or TextMeshPro component, fetches the entry from LocalizationDataManager and
 * replaces the {0} and {1} placeholders with the given values. OnEnable calls the parameterless
 * form, which only applies entries without a {0} placeholder.
 */
using UnityEngine;

using UnityEngine.UI;

public class LocalizationItem : MonoBehaviour {

	/// <summary>
	/// The lookup key, joined with the language name to find the stored entry.
	/// </summary>
	public string key;
	/// <summary>
	/// Overwritten on every SetText call, so a value set in the inspector has no effect.
	/// </summary>
	public SystemLanguage language = SystemLanguage.Unknown;
	/// <summary>
	/// Records the size and font index last applied. Nothing in this class reads them back.
	/// </summary>
	public int fontSize = 0;
	public int fontIndex = 0;

	/// <summary>
	/// Cached target components, looked up from the game object inside SetText.
	/// </summary>
	Text t = null;
	EasyFontTextMesh textMesh = null;
	TMPro.TextMeshProUGUI textMeshPro = null;

	// Use this for initialization
	void Start ()
	{
	}

	/// <summary>
	/// Reapplies plain text each time the object is enabled. Templated text keeps whatever a
	/// parameterized SetText last wrote.
	/// </summary>
	void OnEnable ()
	{
		SetText ();
	}

	/// <summary>
	/// Replaces {0} with the value, so entry "Score {0}" with 42 shows "Score 42". Does nothing
	/// while the object is inactive in the hierarchy, and enabling it later reruns only the
	/// parameterless form.
	/// </summary>
	public void SetText( int value )
	{
		if ( gameObject.activeInHierarchy ) {
			// Only English, Korean and Indonesian are looked up. Any other system language falls
			// back to English.
			language = Application.systemLanguage;
			if ( language == SystemLanguage.English 
			    || language == SystemLanguage.Korean
			    || language == SystemLanguage.Indonesian ) {
			} else {
				language = SystemLanguage.English;
			}
			
			// Component priority is Text, then EasyFontTextMesh, then TextMeshProUGUI, and the
			// first one found receives the text.
			if ( t == null ) {
					t = gameObject.GetComponent <Text> ();
			}
			if ( t == null ) {
				textMesh = gameObject.GetComponent <EasyFontTextMesh> ();
			}
			if ( textMesh == null ) {
				textMeshPro = gameObject.GetComponent <TMPro.TextMeshProUGUI>();
			}
			
			// If there is no entry for this language and key, the component is left unchanged.
			PData_LocalizationItem data = Singleton<LocalizationDataManager>.Instance.GetData ( language.ToString(), key );

			if ( data != null ) {
				fontSize = data.Localization_Size;
				fontIndex = data.Localization_FontIndex;

				if ( t != null ) {

					t.fontSize = data.Localization_Size;
					// The font index must lie within the fonts array, or indexing throws.
					// TextMeshPro uses tmProFonts with the same index.
					t.font = Singleton<LocalizationDataManager>.Instance.fonts [data.Localization_FontIndex];
					t.text = data.Localization_Data.Replace ( "{0}", value.ToString() );

				} else if ( textMesh != null ) {

					// EasyFontTextMesh gets the size in both Size and FontSize.
					textMesh.Size = data.Localization_Size;
					textMesh.FontSize = data.Localization_Size;
					textMesh.FontType = Singleton<LocalizationDataManager>.Instance.fonts [data.Localization_FontIndex];
					textMesh.Text = data.Localization_Data.Replace ( "{0}", value.ToString() );

				} else if ( textMeshPro != null ) {

					textMeshPro.fontSize = data.Localization_Size;
					textMeshPro.font = Singleton<LocalizationDataManager>.Instance.tmProFonts [data.Localization_FontIndex];
					textMeshPro.text = data.Localization_Data.Replace ( "{0}", value.ToString() );

				}
			}
		}
	}

	/// <summary>
	/// Two-value form: "{0}/{1}" with 3 and 10 gives "3/10".
	/// </summary>
	public void SetText( int first, int second )
	{
		if ( gameObject.activeInHierarchy ) {
			language = Application.systemLanguage;
			if ( language == SystemLanguage.English 
			    || language == SystemLanguage.Korean
			    || language == SystemLanguage.Indonesian ) {
			} else {
				language = SystemLanguage.English;
			}
			
			if ( t == null ) {
				t = gameObject.GetComponent <Text> ();
			}
			if ( t == null ) {
				textMesh = gameObject.GetComponent <EasyFontTextMesh> ();
			}
			if ( textMesh == null ) {
				textMeshPro = gameObject.GetComponent <TMPro.TextMeshProUGUI>();
			}
			
			PData_LocalizationItem data = Singleton<LocalizationDataManager>.Instance.GetData ( language.ToString(), key );
			
			if ( data != null ) {
				fontSize = data.Localization_Size;
				fontIndex = data.Localization_FontIndex;
				
				if ( t != null ) {
					
					t.fontSize = data.Localization_Size;
					t.font = Singleton<LocalizationDataManager>.Instance.fonts [data.Localization_FontIndex];
					t.text = data.Localization_Data.Replace ( "{0}", first.ToString() ).Replace ( "{1}", second.ToString () );


				} else if ( textMesh != null ) {
					
					textMesh.Size = data.Localization_Size;
					textMesh.FontSize = data.Localization_Size;
					textMesh.FontType = Singleton<LocalizationDataManager>.Instance.fonts [data.Localization_FontIndex];
					textMesh.Text = data.Localization_Data.Replace ( "{0}", first.ToString() ).Replace ( "{1}", second.ToString () );

				} else if ( textMeshPro != null ) {
					
					textMeshPro.fontSize = data.Localization_Size;
					textMeshPro.font = Singleton<LocalizationDataManager>.Instance.tmProFonts [data.Localization_FontIndex];
					textMeshPro.text = data.Localization_Data.Replace ( "{0}", first.ToString() ).Replace ( "{1}", second.ToString () );

				}
			}
		}
	}

	/// <summary>
	/// {0} is replaced before {1}, so a first string containing "{1}" is itself replaced by the
	/// second. A null argument throws at ToString.
	/// </summary>
	public void SetText( string first, string second )
	{
		if ( gameObject.activeInHierarchy ) {
			language = Application.systemLanguage;
			if ( language == SystemLanguage.English 
			    || language == SystemLanguage.Korean
			    || language == SystemLanguage.Indonesian ) {
			} else {
				language = SystemLanguage.English;
			}
			
			if ( t == null ) {
				t = gameObject.GetComponent <Text> ();
			}
			if ( t == null ) {
				textMesh = gameObject.GetComponent <EasyFontTextMesh> ();
			}
			if ( textMesh == null ) {
				textMeshPro = gameObject.GetComponent <TMPro.TextMeshProUGUI>();
			}
			
			PData_LocalizationItem data = Singleton<LocalizationDataManager>.Instance.GetData ( language.ToString(), key );
			
			if ( data != null ) {
				fontSize = data.Localization_Size;
				fontIndex = data.Localization_FontIndex;
				
				if ( t != null ) {
					
					t.fontSize = data.Localization_Size;
					t.font = Singleton<LocalizationDataManager>.Instance.fonts [data.Localization_FontIndex];
					t.text = data.Localization_Data.Replace ( "{0}", first.ToString() ).Replace ( "{1}", second.ToString () );

					
				} else if ( textMesh != null ) {
					
					textMesh.Size = data.Localization_Size;
					textMesh.FontSize = data.Localization_Size;
					textMesh.FontType = Singleton<LocalizationDataManager>.Instance.fonts [data.Localization_FontIndex];
					textMesh.Text = data.Localization_Data.Replace ( "{0}", first.ToString () ).Replace ( "{1}", second.ToString () );

					
				} else if ( textMeshPro != null ) {
					
					textMeshPro.fontSize = data.Localization_Size;
					textMeshPro.font = Singleton<LocalizationDataManager>.Instance.tmProFonts [data.Localization_FontIndex];
					textMeshPro.text = data.Localization_Data.Replace ( "{0}", first.ToString () ).Replace ( "{1}", second.ToString () );

				}
			}
		}
	}

	/// <summary>
	/// Applies only entries with no {0} placeholder, so a template is never shown with the raw
	/// marker. Templates need one of the overloads that take values.
	/// </summary>
	public void SetText()
	{
		if ( gameObject.activeInHierarchy ) {
			language = Application.systemLanguage;
			if ( language == SystemLanguage.English 
			    || language == SystemLanguage.Korean
			    || language == SystemLanguage.Indonesian ) {
			} else {
				language = SystemLanguage.English;
			}
			
			if ( t == null ) {
					t = gameObject.GetComponent <Text> ();
			}
			if ( t == null ) {
				textMesh = gameObject.GetComponent <EasyFontTextMesh> ();
			}
			if ( textMesh == null ) {
				textMeshPro = gameObject.GetComponent <TMPro.TextMeshProUGUI>();
			}
			
			PData_LocalizationItem data = Singleton<LocalizationDataManager>.Instance.GetData ( language.ToString(), key );
			
			if ( data != null ) {
				if ( data.Localization_Data.IndexOf ( "{0}" ) < 0 ) {
					fontSize = data.Localization_Size;
					fontIndex = data.Localization_FontIndex;
					
					if ( t != null ) {
						
						t.fontSize = data.Localization_Size;
						t.font = Singleton<LocalizationDataManager>.Instance.fonts [data.Localization_FontIndex];
						t.text = data.Localization_Data;
						
					} else if ( textMesh != null ) {
						
						textMesh.Size = data.Localization_Size;
						textMesh.FontSize = data.Localization_Size;
						textMesh.FontType = Singleton<LocalizationDataManager>.Instance.fonts [data.Localization_FontIndex];
						textMesh.Text = data.Localization_Data;

						
					} else if ( textMeshPro != null ) {
						
						textMeshPro.fontSize = data.Localization_Size;
						textMeshPro.font = Singleton<LocalizationDataManager>.Instance.tmProFonts [data.Localization_FontIndex];
						textMeshPro.text = data.Localization_Data;

					}
				}
			}
		}
	}

	// Update is called once per frame
	void Update ()
	{
	}
}
