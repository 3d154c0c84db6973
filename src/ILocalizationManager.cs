/*
 * Contract for switching language, fetching localized strings by key, and getting a font.
 */
using UnityEngine;

public interface ILocalizationManager: IBaseManager
{
    void SetLanguage(eLanguage t);
    string GetStr(string k);
    Font GetFont();
}
