/*
 * Shows the hailed ship's comm view. It picks detail colors that match the source view's ship
 * colors, then after a 0.1 s delay recolors the background, refreshes the comm figure's colors,
 * and loops a face animation chosen by the backup ship's team.
 */
using UnityEngine;
using System.Collections;

public class ShipZoomView : ViewscreenView {
	[SerializeField] RecolorWithColorSet bgRecolor;
	[SerializeField] RandomRecolorOnStart commDudeRecolor;
	[SerializeField] Animation commFaceAnims;

	public void Generate(SpaceView aSourceView) {
		ColorSet detailColors = GameManager.instance.ShipGen().ColorSource().DetailColorsForKey(aSourceView.ShipColors());
		// The team and colors are captured now and passed in, so the delay does not change which
		// values are used.
		StartCoroutine(DelayedGenCoroutine(detailColors, GameManager.instance.ShipGen().BackupShipTeam()));
	}

	IEnumerator DelayedGenCoroutine(ColorSet aDetailColors, Team aShipTeam) {
		yield return new WaitForSeconds(0.1f);

		bgRecolor.Recolor(aDetailColors);
		commDudeRecolor.RefreshColors();

		string theAnimName = string.Empty;
		switch (aShipTeam) {
		case Team.Player:
			theAnimName = "happy";
			break;

		case Team.Neutral:
			theAnimName = "sad";
			break;

		case Team.Enemy:
			theAnimName = "sad-very";
			break;
		}
		
		commFaceAnims[theAnimName].wrapMode = WrapMode.Loop;
		commFaceAnims.Play(theAnimName);
	}
}
