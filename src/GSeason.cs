/*
 * Keeps one lazily created instance that sets the season and day or night from the local clock,
 * loads seven colours per season from an XML text asset, and pushes changes to registered
 * NightByBlocks and SeasonSwitch objects. Changing CurrentSeason reloads the colours, fades the
 * skybox through pCoroutineLauncher and calls ApplySeason on each registered object. Changing
 * IsNight fades the skybox and switches block tints and lights. Both setters do nothing when the
 * value is unchanged, and pCoroutineLauncher must be assigned before either one changes a value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Serializes as a SkyColors root holding a SkyColors array of Colors elements; GetNewColors reads
/// seven entries per season in enum order, so at least 28 in all.
/// </summary>
[XmlRoot("SkyColors")]
public class SkyColorContainor
{
    [XmlArray("SkyColors"), XmlArrayItem("Colors")]
    public List<Color> SkyColors = new List<Color>();
}

public class GSeason
{
    public float SpringRng;
    public float SummerRng;
    public float AutomnRng;
    public float WinterRng;
    public float NightRng;

    public TextAsset pFile;
    public enum ESeason
    {
        Spring = 0,
        Summer,
        Autumn,
        Winter
    }
    /// <summary>
    /// Sets the backing fields directly rather than through the CurrentSeason and IsNight setters,
    /// so no fade or light switch runs and pCoroutineLauncher is not yet needed.
    /// </summary>
    private GSeason()
    {
        instance = this;
        currentSeason = ESeason.Winter;
        isNight = false;
        DateTime pTimeDate = DateTime.Now;
        if (pTimeDate.Hour <= 7 || pTimeDate.Hour >= 20)
        {
            isNight = true;
        }

        // Encodes the date as month plus day/100: 21 March becomes 3.21 and counts as Spring,
        // while 20 March (3.20) is still Winter, and 22 December (12.22) wraps back to Winter.
        float pTimeSeason = pTimeDate.Month + pTimeDate.Day / 100.0f;
        if (pTimeSeason < 3.21 || pTimeSeason >= 12.22)
        {
            currentSeason = ESeason.Winter;
        }
        else if (pTimeSeason < 6.21)
        {
            currentSeason = ESeason.Spring;
        }
        else if (pTimeSeason < 9.23f)
        {
            currentSeason = ESeason.Summer;
        }
        else
        {
            currentSeason = ESeason.Autumn;
        }


        blocksNightManager = new List<NightByBlocks>();
        objectChangingWithSeason = new List<SeasonSwitch>();
        GetNewColors();
    }

    private List<NightByBlocks> blocksNightManager;
    private List<SeasonSwitch> objectChangingWithSeason;

    private static GSeason instance = null;
    public static GSeason Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GSeason();
            }
            return instance;
        }
    }
    public CoroutineLauncher pCoroutineLauncher;
    private ESeason currentSeason;
    public ESeason CurrentSeason
    {
        get { return currentSeason; }
        set 
        {
            if (value != currentSeason)
            {
                currentSeason = value;
                ChangeSeason();
            }
        }
    }

    private bool isNight;
    public bool IsNight
    {
        get { return isNight; }
        set 
        {
            if (value != isNight)
            {
                isNight = value;
                // pCoroutineLauncher must be assigned before IsNight changes, since the sky fade
                // runs through it.
                ChangeAmbiantLight();
            }
        }
    }

    public Color SkyboxDay = Color.magenta;
    public Color SkyboxNight = Color.magenta;
    public Color LightByDay = Color.magenta;
    public Color LightOutsideByNight = Color.magenta;
    public Color objectWithoutLight = Color.magenta;
    public Color characterWithoutLight = Color.magenta;
    public Color HouseWithoutLight = Color.magenta;

    private string path = "SkyColors";
    /// <summary>
    /// At night the skybox fades from day to night colour and every registered block takes
    /// LightOutsideByNight. Each of its lights turns on with odds of 7 in 10, since Range(0,10)
    /// yields 0 to 9 and 0 to 6 pass; the rest are forced off. By day the fade reverses, blocks
    /// take LightByDay and every light turns off.
    /// </summary>
    private void ChangeAmbiantLight()
    {
        if (isNight)
        {
            pCoroutineLauncher.CSwitchColorSkyBox(SkyboxDay, SkyboxNight);
            foreach (NightByBlocks pB in blocksNightManager)
            {
                pB.SwitchColor(LightOutsideByNight);
                foreach (ChangeLight pL in pB.BlocksLights)
                {
                    if (UnityEngine.Random.Range(0, 10) < 7)
                        pL.TurnLightOn();
                    else
                        pL.ForceLightOff();
                }
            }

        }
        else
        {
            pCoroutineLauncher.CSwitchColorSkyBox(SkyboxNight, SkyboxDay);
            foreach (NightByBlocks pB in blocksNightManager)
            {
                pB.SwitchColor(LightByDay);
                foreach (ChangeLight pL in pB.BlocksLights)
                {                        
                    pL.TurnLightOff();

                }
            }
        }
    }
    private void ChangeSeason()
    {
        // The old sky colours are saved before GetNewColors overwrites them, so the fade runs from
        // the previous season's colour to the new one.
        Color pSkyDay = SkyboxDay;
        Color pSkyNight = SkyboxNight;
        GetNewColors();

        if (isNight)
        {
            pCoroutineLauncher.CSwitchColorSkyBox(pSkyNight, SkyboxNight);
        }
        else
        {
            pCoroutineLauncher.CSwitchColorSkyBox(pSkyDay, SkyboxDay);
        }

        for (int pI = 0; pI < objectChangingWithSeason.Count;pI++) 
        {
            // Destroyed objects compare equal to null and are dropped; pI-- stops the loop from
            // skipping the element that slides into the removed slot.
            if (objectChangingWithSeason[pI] == null)
            {
                objectChangingWithSeason.RemoveAt(pI);
                pI--;
            }
            else
            {
                objectChangingWithSeason[pI].ApplySeason(currentSeason);

            }
        }
    }

    /// <summary>
    /// Loads the SkyColors resource only while pFile is null, then deserializes the whole list on
    /// every call. Example: Autumn gives pIndex 14, so entries 14 to 20 fill the seven fields in
    /// the order below.
    /// </summary>
    public void GetNewColors()
    {
        SkyColorContainor pColors = null;
        XmlSerializer pSerializer = new XmlSerializer(typeof(SkyColorContainor));
        if (pFile == null)
        {
            pFile = Resources.Load(path) as TextAsset;
        }

        MemoryStream pStream = new MemoryStream(pFile.bytes);
        XmlReader pReader = XmlReader.Create(pStream);
        pColors = pSerializer.Deserialize(pReader) as SkyColorContainor;

        int pIndex = (7 * (int)currentSeason);

        SkyboxDay = pColors.SkyColors[pIndex++];
        SkyboxNight = pColors.SkyColors[pIndex++];
        LightByDay = pColors.SkyColors[pIndex++];
        LightOutsideByNight = pColors.SkyColors[pIndex++];
        objectWithoutLight = pColors.SkyColors[pIndex++];
        characterWithoutLight = pColors.SkyColors[pIndex++];
        HouseWithoutLight = pColors.SkyColors[pIndex++];
    }
    public void ReferenceNewBlock(NightByBlocks pTarget)
    {
        blocksNightManager.Add(pTarget);
    }

    public void ReferenceObject(SeasonSwitch pTarget)
    {
        if (!objectChangingWithSeason.Contains(pTarget))
            objectChangingWithSeason.Add(pTarget);
    }
}
