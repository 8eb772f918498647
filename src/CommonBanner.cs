/*
 * Downloads one banner image per record of the master Banner() list and turns each into a
 * Material. Load starts every request at once. Proc, called each frame, runs Wait, which checks
 * the files one by one in list order until EndFlg is true; ErrorFlg then tells whether a failure
 * cleared everything. Ins gives one shared instance, and Release clears it and drops it.
 */
using System.Collections.Generic;

using UnityEngine;
using NARenderer;

public class CommonBanner{
	private CommonFunc m_mainFunc = null;

	private static CommonBanner m_ins = null;
	private List<NAFile> m_file = new List<NAFile>();
	private List<Material> m_mat = new List<Material>();

	private bool m_errorFlg = false;
	private bool m_end = true;
	private int	m_cnt = 0;

	public CommonBanner(){}

	public static CommonBanner Ins(){
		if(m_ins == null)m_ins = new CommonBanner();
		return m_ins;
	}

	public void Release(){
		Clear();
		if(m_ins != null)m_ins = null;
	}

	public void Clear(){
		m_cnt = 0;
		if(m_mat != null){
			m_mat.Clear();
		}
		if(m_file != null){
			for(int i = 0; i < m_file.Count; i++){
				m_file[i].Release();
				m_file[i] = null;
			}
			m_file.Clear();
		}
	}

	/// <summary>
	/// Load does not call Clear, so loading twice without it appends a second set of files.
	/// </summary>
	public void Load(){
		m_end = false;
		m_errorFlg = false;

		for(int i = 0; i < DataBase.Inst().Master().Banner().Count; i++){
			NAFile file = new NAFile();
			file.LoadConnect("http://images.example/spn/games/binan/banner/game/" + DataBase.Inst().Master().Banner()[i].imagepass + ".png");
			m_file.Add(file);
		}

		m_mainFunc = Wait;
	}

	public void Proc(){
		if(m_mainFunc != null)m_mainFunc();
	}

	public bool EndFlg(){
		return m_end;
	}

	public bool ErrorFlg(){
		return m_errorFlg;
	}
	
	public Material GetMaterial(int no){
		return m_mat[no];
	}

	/// <summary>
	/// Waits on the file at m_cnt; the end flag is cleared again only if more banners are left to
	/// process. With no banner at all it ends at once.
	/// </summary>
	private void Wait(){
		if(m_cnt >= m_file.Count){ m_end = true; return; }
		if(m_file[m_cnt].ConectState()){
			m_end = true;
			Texture2D tex = m_file[m_cnt].GetImageData();
			
			// A non-empty Error() on any file releases all files and materials gathered so far.
			if(m_file[m_cnt].Error().CompareTo(string.Empty) != 0){
				Clear();
				m_errorFlg = true;
				return;
			}else{
				// Materials are added in banner order, so GetMaterial(no) matches Banner()[no]
				// once no is below the count of materials.
				m_mat.Add(m_file[m_cnt].LoadMaterial(tex, false));
				
				int num = DataBase.Inst().Master().Banner().Count;
				
				m_cnt++;
				if(m_cnt < num){
					m_end = false;
					m_mainFunc = Wait;
				}
			}
		}
	}
}
