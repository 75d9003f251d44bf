/*
 * Picks the UI language index and applies it. LocalizeSet chooses lngNum from a forced Japanese
 * flag, a saved preference or the device language, then ReplaceAllFonts swaps the font on every
 * cached label and UILocalize rewrites fixed label slots. LocalTextDataList and LocalWalpTextList
 * map lngNum to one language column of their tables, and other scripts call them for their own
 * text. LocalChange cycles the language, saves it and refreshes the dependent screens.
 */
using UnityEngine;

public class LanguageScr : MonoBehaviour {

	public GM _GM;
	public TextsData _TextsData;
    public WalpTexts _WalpTexts;
    public ArchiveInfo _ArchiveInfo;
    public SettingScript _SettingScript;

	public int lngCount = 3 ;
	public UILabel[] labels;
	public int lngNum; ////languageCurrent == 0 is Korea, 1 is English, 2is Japan, 3 is China, 4 is ChinaOne 

    /// <summary>
    /// Filled once from the UI root, inactive labels included, and reused on every font swap.
    /// </summary>
    UILabel[] _tempLabels;
    Font _font;
    Font _fontOld;

    public GameObject _uiRootObj;
    public Font[] _fonts;

    bool _tempLabelsChk = false;


	void Awake() {

        LocalizeSet();
		
	}

    public void LocalizeSet()
    {
        string langs = string.Empty;

        // The forced Japanese flag wins over a saved choice, and a saved choice wins over the
        // device language, so the device language only matters while nothing is saved.
        if (_GM._jpnChk)
        {
            lngNum = 2;
        }
        else if (PlayerPrefs.HasKey("lngNum_data"))
        {
            lngNum = PlayerPrefs.GetInt("lngNum_data");
        }
        else
        {
            // Device languages outside the five listed fall back to 1 (English). langs stays empty
            // in the other two branches, so the log then shows only the number.
            langs = Application.systemLanguage.ToString();

            //한국어
            if (langs == SystemLanguage.Korean.ToString())
            {
                lngNum = 0;
            }
            //영어
            else if (langs == SystemLanguage.English.ToString())
            {
                lngNum = 1;
            }
            //일본어
            else if (langs == SystemLanguage.Japanese.ToString())
            {
                lngNum = 2;
            }
            //중어(간체)
            else if (langs == SystemLanguage.ChineseSimplified.ToString())
            {
                lngNum = 3;
            }
            //중어(번체)
            else if (langs == SystemLanguage.ChineseTraditional.ToString())
            {
                lngNum = 4;
            }
            else
            {
                lngNum = 1;
            }
        }
        ReplaceAllFonts();
        UILocalize();

        Debug.Log(langs + " " + lngNum);
    }

    public void ReplaceAllFonts()
    {
        if (!_tempLabelsChk)
        {
            // Passing true also collects inactive labels, so hidden windows get the new font
            // before they are first shown.
            _tempLabels = _uiRootObj.GetComponentsInChildren<UILabel>(true);
            _tempLabelsChk = true;
        }

        // Only the first cached label's font is compared, and if it already matches the target
        // font the replacement loop is skipped. This needs at least one UILabel under the UI root.
        _fontOld = _tempLabels[0].trueTypeFont;

        // Font slots do not follow lngNum order: 0 uses _fonts[0], 1 uses _fonts[3], 2 uses
        // _fonts[2], and both Chinese indexes 3 and 4 share _fonts[1], so _fonts needs four
        // entries.
        if(lngNum == 0) //한국어
        {
            _font = _fonts[0];
        }
        else if(lngNum == 2) //일본어
        {
            _font = _fonts[2];
        }
        else if(lngNum == 1) // 영어
        {
            _font = _fonts[3];
        }
        else  // 중국어
        {
            _font = _fonts[1];
        }

        if(_font != _fontOld)
        {
            for (int i = 0; i < _tempLabels.Length; i++)
            {
                _tempLabels[i].trueTypeFont = _font;
            }
        }

        if(_font == null)
        {
            Debug.Log("font not loaded");
        }
    }

    public string LocalTextDataList(int _id)
    {
        string temp = string.Empty;

        // Any lngNum outside 0 to 4 falls back to the Korean column.
        if (lngNum == 0) //한국어
        {
            temp = _TextsData.TextDataList[_id].KOR;
        }
        else if (lngNum == 1) //영어
        {
            temp = _TextsData.TextDataList[_id].ENG;
        }
        else if (lngNum == 2) //일본어
        {
            temp = _TextsData.TextDataList[_id].JPN;
        }
        else if (lngNum == 3)//중국어
        {
            temp = _TextsData.TextDataList[_id].CHN;
        }
        else if (lngNum == 4)//중국어
        {
            temp = _TextsData.TextDataList[_id].CHN2;
        }
        else
        {
            temp = _TextsData.TextDataList[_id].KOR;
        }

        return temp;
    }

    public string LocalWalpTextList(int _id)
    {
        string temp = string.Empty;

        // Same column choice as LocalTextDataList, read from the WalpTexts table instead.
        if (lngNum == 0) //한국어
        {
            temp = _WalpTexts.WalpTextList[_id].KOR;
        }
        else if (lngNum == 1) //영어
        {
            temp = _WalpTexts.WalpTextList[_id].ENG;
        }
        else if (lngNum == 2) //일본어
        {
            temp = _WalpTexts.WalpTextList[_id].JPN;
        }
        else if (lngNum == 3)//중국어
        {
            temp = _WalpTexts.WalpTextList[_id].CHN;
        }
        else if (lngNum == 4)//중국어
        {
            temp = _WalpTexts.WalpTextList[_id].CHN2;
        }
        else
        {
            temp = _WalpTexts.WalpTextList[_id].KOR;
        }

        return temp;
    }

	public void LocalChange()
	{
        

        // With lngCount 3 this alternates 0 and 1: from 0 the next value is 1, and from 1 it is 2,
        // which the skip below turns into 0. Starting from 3 gives 1 and from 4 gives 0, so this
        // cycle never lands on the Japanese or Chinese indexes.
        lngNum = (lngNum+1) % lngCount;

        if (lngNum == 2)
            lngNum = (lngNum + 1) % lngCount;

        // Saving here makes LocalizeSet pick this language on the next launch unless the Japanese
        // flag is set.
        PlayerPrefs.SetInt("lngNum_data", lngNum);

        Debug.Log("lngnum : "+ lngNum);
        ReplaceAllFonts();
		UILocalize();

        // Fonts and fixed labels are refreshed first, then GM, the archive panel and the settings
        // panel rebuild their own localized text.
        _GM.ArchiveInfo();
        _ArchiveInfo.InfoUpdate();
        _SettingScript.SettingRefresh();
	}

	/// <summary>
	/// Indexes into labels are fixed slots wired in the scene, not ordered by text ID. The highest
	/// used is 63, so labels needs at least 64 entries.
	/// </summary>
	public void UILocalize(){

		labels[0].text = LocalTextDataList(1);			//게임시작
        labels[1].text = LocalTextDataList(2);			//계속하기

		labels[16].text = LocalTextDataList(22);		//온라인 설명
		labels[17].text = LocalTextDataList(23);		//확인
		labels[18].text = LocalTextDataList(36);		//18+
		labels[19].text = LocalTextDataList(37);		//이니셜DD
		labels[20].text = LocalTextDataList(38);		//대전유희(50%)
		labels[21].text = LocalTextDataList(39);		//1200g
		labels[59].text = LocalTextDataList(49);

        labels[22].text = LocalTextDataList(24);        //3미터
        labels[23].text = LocalTextDataList(25);        //슬릿트
        labels[24].text = LocalTextDataList(26);        //X라인
        labels[25].text = LocalTextDataList(27);        //개구리

        labels[2].text = LocalTextDataList(28);         //일시정지
        labels[3].text = LocalTextDataList(29);         //광장으로
        labels[4].text = LocalTextDataList(30);         //환경설정
        labels[5].text = LocalTextDataList(31);         //게임종료

        labels[6].text = LocalTextDataList(125);        //광고제거
        labels[7].text = LocalTextDataList(125);        //광고제거
        labels[8].text = LocalTextDataList(110);        //마나스톤
        labels[9].text = LocalTextDataList(704);        //라운더다이브
        labels[26].text = LocalTextDataList(111);       //마나스톤설명
        labels[27].text = LocalTextDataList(112);       //마나스톤
        labels[28].text = LocalTextDataList(113) +
                            "\n    " + LocalTextDataList(114) +
                            "\n    " + LocalTextDataList(115) +
                            "\n    " + LocalTextDataList(116);     //마나스톤 설명문
        // Each of the four mana floors is listed as its floor number, "F : " and its
        // FloorBonusCalcul bonus with N0 formatting, so floor 10 with bonus 1234 shows "10F :
        // 1,234".
        labels[29].text = LocalTextDataList(117) + "\n" +
                            _GM.manaFloor[0].ToString() + "F : " +
                            _GM.FloorBonusCalcul(_GM.manaFloor[0]).ToString("N0") + "\n" +
                            _GM.manaFloor[1].ToString() + "F : " +
                            _GM.FloorBonusCalcul(_GM.manaFloor[1]).ToString("N0") + "\n" +
                            _GM.manaFloor[2].ToString() + "F : " +
                            _GM.FloorBonusCalcul(_GM.manaFloor[2]).ToString("N0") + "\n" +
                            _GM.manaFloor[3].ToString() + "F : " +
                            _GM.FloorBonusCalcul(_GM.manaFloor[3]).ToString("N0"); //마나스톤 수급방법

        labels[30].text = LocalTextDataList(118);
        labels[31].text = LocalTextDataList(119) + "\n" + LocalTextDataList(120) + "\n" + LocalTextDataList(121) + "\n" + LocalTextDataList(122);

        labels[32].text = LocalTextDataList(20); //확인
        labels[33].text = LocalTextDataList(125);//광고제거
        labels[34].text = LocalTextDataList(123);//골드
        labels[35].text = LocalTextDataList(124);//실버

        labels[36].text = LocalTextDataList(201);//GC등록하기
        labels[37].text = LocalTextDataList(202)+
            "-" + LocalTextDataList(203) + "-" +
            LocalTextDataList(204) + "-" +
            LocalTextDataList(205) + "-" +
            LocalTextDataList(206);   //이메일-비밀번호-재입력-별명

        labels[38].text = LocalTextDataList(5);      //로그인
        labels[39].text = LocalTextDataList(6);      //가입창으로
        labels[40].text = LocalTextDataList(207);     //주소를입력해주세요
        labels[41].text = LocalTextDataList(208);     //패스워드를 입력해주세요

        labels[42].text = LocalTextDataList(230);      //게임 플레이중임을 확인하기 위한 문자를 입력해주세요.
        labels[43].text = LocalTextDataList(231);      //게임 이용 연령 설정을 완료하기 위해 게임 실행 전
        labels[44].text = LocalTextDataList(544);      //구매한 아이템에 대한 개인정보처리방침입니다.

        // With the Japanese flag the two package amounts are written as fixed text and labels 62
        // and 63 are left untouched. Otherwise the amounts come from GameData.bmRew for the two
        // packages.
        if(_GM._jpnChk)
        {
            labels[45].text = "1100" + "(50% " + LocalTextDataList(503) + ")";
            labels[47].text = "7000" + "(50% " + LocalTextDataList(503) + ")";
        }
        else
        {
            labels[45].text = GameData.bmRew("Package_00").ToString() + "(50% " + LocalTextDataList(503) + ")";
            labels[47].text = GameData.bmRew("Package_01").ToString() + "(50% " + LocalTextDataList(503) + ")";
            labels[62].text = GameData.bmRew("Package_00").ToString();
            labels[63].text = GameData.bmRew("Package_01").ToString();
        }

        // The counts 10 and 30 are written into the code; only the words around them are
        // localized.
        labels[46].text = "+ " + LocalTextDataList(504) + " 10" + LocalTextDataList(505);     //추가 무료 10재료
        labels[48].text = "+ " + LocalTextDataList(504) + " 30" + LocalTextDataList(505);     //추가 무료 30재료
        labels[49].text = LocalTextDataList(601);     //골드
        labels[50].text = LocalTextDataList(20);      //확인
        labels[51].text = LocalTextDataList(701);     //게임정보
        labels[55].text = LocalTextDataList(20);      //확인
        labels[10].text = LocalTextDataList(0);       //이니셜디디

        labels[11].text = LocalTextDataList(801);     //랭킹배너
        labels[12].text = LocalTextDataList(802);     //락커배너
        labels[13].text = LocalTextDataList(803);     //뽑기배너
        labels[14].text = LocalTextDataList(804);     //게시물배너
        labels[15].text = LocalTextDataList(805);     //공지배너

        labels[56].text = LocalTextDataList(20);      //확인

        labels[57].text = LocalTextDataList(806) + "\n" +
            LocalTextDataList(807) + "\n" +
            LocalTextDataList(808) + "\n" +
            LocalTextDataList(809) + "\n" +
            LocalTextDataList(810) + "\n" +
            LocalTextDataList(811);     //주간랭킹설명

        labels[58].text = LocalTextDataList(45); //닫기

        labels[60].text = LocalTextDataList(51);    //무료 아이템
        labels[61].text = LocalTextDataList(52);    //돌 획득
    }
}
