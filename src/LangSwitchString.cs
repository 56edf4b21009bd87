using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class SelectLang {
  public string str;
  public SystemLanguage lang;
}

public class LangSwitchString : MonoBehaviour {

  public Text textTarget;
  
	public SelectLang[] txt;

  private void OnEnable(){
    // Falls back to English. If English is missing too, the text becomes null.
    string txtToApplly = GetTxt(Application.systemLanguage);
    //Si la langue n'est pas trouvée, on met l'anglais par défaut
    if(txtToApplly == null)
      txtToApplly = GetTxt(SystemLanguage.English);

    textTarget.text = txtToApplly;
  }

  /// <summary>
  /// The first entry for a language wins, so later duplicates are ignored.
  /// </summary>
  private string GetTxt(SystemLanguage pLang){
    //On renvoie la langue qui est celle en cours pour swich l'UI
    for(int i=0; i < txt.Length; i++)
      if(txt[i].lang == pLang)
        return txt[i].str;
    return null;
  }
}
