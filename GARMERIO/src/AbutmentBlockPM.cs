/*
 * Draws the plan view of a bridge abutment into a DatabaseToAcad block: the deck outline, the
 * rubber stoppers and bearings, the abutment body, the piles, and their dimensions and labels.
 * Every point is skewed by rotateAngle. A point at height y is shifted in x by y·tanθ, and lengths
 * along the abutment are divided by cosθ. QtType picks one of two layouts: GuoDu draws wing walls
 * and pile rows under the base, while ZhongLi draws a body outline, a pile cap and extra wing
 * piles. Draw runs DrawPM2 and then shifts the whole block. Clone gives an independent copy to
 * edit.
 */
using System;
using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace GARMERIO;

/// <summary>
/// Holds all inputs as mutable fields in drawing units, and derives the dependent widths through
/// properties, so changing tmW, zlW or the ts/ct fields moves many points at once.
/// </summary>
internal class AbutmentBlockPM : BaseBlock
{
	internal AbutmentData.QTType QtType;

	internal bool IsDimPile = true;

	internal bool IsDrawGeneral;

	internal string GeneralName = "";

	/// <summary>
	/// DL and DR are the spans to the left and right of the structure centre line at x = 0;
	/// baseLeft sits at -DL/cosθ, so with θ = 0 and the defaults the base runs from -8000 to 8000.
	/// </summary>
	internal double DL = 8000.0;

	internal double DR = 8000.0;

	internal double MileStone;

	/// <summary>
	/// Spacings along the bearing line, measured from the left stopper. DrawPM2 scales them by
	/// 1/cosθ, places a circle after each entry except the last, and also uses them in the bottom
	/// dimension chain.
	/// </summary>
	internal List<double> zzDistToBlock = new List<double>();

	internal double zzW = 290.0;

	internal double zzX = 200.0;

	internal double zzY = 200.0;

	internal double blockL1 = 425.0;

	internal double blockL2 = 425.0;

	internal double blockLx = 25.0;

	internal double xjdkH = 150.0;

	internal double xjdkL = 200.0;

	internal double xjdkW = 21.0;

	internal double tmW = 1600.0;

	internal double zlW = 1000.0;

	internal double dbW = 400.0;

	internal bool IsChaoKou = true;

	/// <summary>
	/// Skew angle in radians; all tan and cos calls below use it directly, so 0 gives a square
	/// plan.
	/// </summary>
	internal double rotateAngle;

	internal double eqL1 = 2000.0;

	internal double eqL2 = 500.0;

	internal double eqH = 800.0;

	internal double eqB = 400.0;

	internal double eqX = 500.0;

	internal double tsH = 3000.0;

	internal double tsW1 = 100.0;

	internal double tsW2 = 100.0;

	internal double tsW3 = 600.0;

	internal double tsW4;

	internal double tsHx = 3000.0;

	internal double tsB1;

	internal double ctH = 1500.0;

	internal double ctB1 = 200.0;

	internal double ctL1 = 400.0;

	internal double ctL2 = 200.0;

	internal double cqLx;

	internal double ctLcqx = 200.0;

	internal double ctBcqx = 2000.0;

	internal double ctPileX = 1500.0;

	internal double cqH = 1000.0;

	internal double cqL1 = 2500.0;

	internal double cqB1 = 400.0;

	internal double cqB2 = 1200.0;

	/// <summary>
	/// When true, piles alternate between the two rows (one pile per wDist entry); when false, each
	/// wDist entry puts a pile in both rows.
	/// </summary>
	internal bool isPileSingleLine = true;

	/// <summary>
	/// Cumulative pile spacings across the width. The four defaults add up to 14000, and the
	/// remainder up to LL (2000 by default) closes the dimension chain.
	/// </summary>
	internal List<double> wDist = new List<double>();

	/// <summary>
	/// Row offsets measured up from the base. With a single entry the second row uses the same
	/// offset, so both rows fall on one line.
	/// </summary>
	internal List<double> sDist = new List<double>();

	internal Pile pile = new Pile();

	internal double PileD = 1000.0;

	internal double cursionH = 100.0;

	internal double cursionW = 100.0;

	/// <summary>
	/// Total length, 16000 with the defaults.
	/// </summary>
	internal double LL => DL + DR;

	/// <summary>
	/// The setter keeps zlW fixed and moves tmW so that tmW - zlW equals the assigned value.
	/// </summary>
	internal double bqW
	{
		get
		{
			return tmW - zlW;
		}
		set
		{
			tmW = zlW + value;
		}
	}

	/// <summary>
	/// Same band width that DrawPM2 computes as middleWidth: with defaults 600 when IsChaoKou is
	/// true (1600 - 1000 - 400), else 600 + 400 = 1000.
	/// </summary>
	internal double Wtop
	{
		get
		{
			if (!IsChaoKou)
			{
				return tmW - zlW;
			}
			return tmW - zlW - dbW;
		}
	}

	/// <summary>
	/// With defaults tsWs = 1600 - 100 - 100 = 1400, and tsWx = 1400 + 600 + 0 = 2000.
	/// </summary>
	internal double tsWs => tmW - tsW1 - tsW2;

	internal double tsWx => tsWs + tsW3 + tsW4;

	/// <summary>
	/// With defaults ctWx1 = 400 + 2000 + 200 = 2600 and ctWx2 = 400 + 600 + 1400 + 100 + 2500 +
	/// 200 = 5200; these are the depths of the cap's outer sides.
	/// </summary>
	internal double ctWx1 => ctL1 + tsWx + ctL2;

	internal double ctWx2 => ctL1 + tsW3 + tsWs + tsW2 + cqL1 + ctLcqx;

	/// <summary>
	/// The ecq* properties switch between the eq* fields (QtType value 0) and the cq* fields (any
	/// other value), so DrawPM2 can read one set of names for both layouts.
	/// </summary>
	internal double ecqB
	{
		get
		{
			if (QtType != 0)
			{
				return cqB1;
			}
			return eqB;
		}
	}

	internal double ecqH
	{
		get
		{
			if (QtType != 0)
			{
				return cqH;
			}
			return eqH;
		}
	}

	internal double ecqL1
	{
		get
		{
			if (QtType != 0)
			{
				return cqL1;
			}
			return eqL1;
		}
	}

	internal double ecqL2
	{
		get
		{
			if (QtType != 0)
			{
				return cqLx;
			}
			return eqL2;
		}
	}

	internal double ecqXX
	{
		get
		{
			if (QtType != 0)
			{
				return 0.0;
			}
			return eqX;
		}
	}

	/// <summary>
	/// Seeds four pile spacings and one row offset so that a fresh instance can be drawn without
	/// further setup.
	/// </summary>
	public AbutmentBlockPM()
	{
		wDist.Add(2000.0);
		wDist.Add(4000.0);
		wDist.Add(4000.0);
		wDist.Add(4000.0);
		sDist.Add(800.0);
	}

	/// <summary>
	/// MemberwiseClone copies the value fields and shares references, so the three lists and the
	/// pile are copied again to keep edits on the clone from reaching the original.
	/// </summary>
	public object Clone()
	{
		AbutmentBlockPM clone = (AbutmentBlockPM)MemberwiseClone();
		clone.zzDistToBlock = new List<double>(zzDistToBlock);
		clone.wDist = new List<double>(wDist);
		clone.sDist = new List<double>(sDist);
		clone.pile = (Pile)pile.Clone();
		return clone;
	}

	/// <summary>
	/// After drawing, the block is shifted down by zlW - 20 along the skew (980 with defaults), so
	/// the point at that height on the structure axis ends up at the origin.
	/// </summary>
	public override void Draw(DatabaseToAcad block)
	{
		DrawPM2(block);
		block.MoveBlock(new Vector3d((0.0 - (zlW - 20.0)) * Math.Tan(rotateAngle), 0.0 - (zlW - 20.0), 0.0));
	}

	/// <summary>
	/// Builds the shared outline first, then draws the parts for the chosen QtType, stoppers,
	/// bearings, dimensions and axis. Pile numbers go into a separate block that is appended only
	/// at the end.
	/// </summary>
	internal void DrawPM2(DatabaseToAcad block)
	{
		// Worked example: θ = 30° gives cos ≈ 0.866, so with the default LL of 16000 skewLength ≈
		// 18475 and baseLeft.X ≈ -9238.
		double skewLength = LL / Math.Cos(rotateAngle);
		Point3d baseLeft = new Point3d((0.0 - DL) / Math.Cos(rotateAngle), 0.0, 0.0);
		Point3d baseRight = new Point3d(baseLeft.X + skewLength, 0.0, 0.0);
		Point3d beamLeft = new Point3d(baseLeft.X + zlW * Math.Tan(rotateAngle), zlW, 0.0);
		Point3d beamRight = new Point3d(beamLeft.X + skewLength, beamLeft.Y, 0.0);
		// Each horizontal edge is found by offsetting from baseLeft by its height times tanθ. The
		// heights are zlW for the beam line, then zlW + middleWidth, then that plus dbW for the
		// top.
		double middleWidth = (IsChaoKou ? (tmW - zlW - dbW) : (tmW - zlW));
		Point3d midLeft = new Point3d(baseLeft.X + (zlW + middleWidth) * Math.Tan(rotateAngle), zlW + middleWidth, 0.0);
		Point3d midRight = new Point3d(midLeft.X + skewLength, midLeft.Y, 0.0);
		Point3d topLeft = new Point3d(baseLeft.X + (zlW + middleWidth + dbW) * Math.Tan(rotateAngle), zlW + middleWidth + dbW, 0.0);
		Point3d topRight = new Point3d(topLeft.X + skewLength, topLeft.Y, 0.0);
		// Wall thickness and the chamfer leg are changed to skewed lengths here. A chamfer of 0
		// (the non-zero QtType case) makes the chamfer points coincide with the top inner points.
		double wallWidth = ecqB / Math.Cos(rotateAngle);
		double chamfer = ecqXX * Math.Cos(rotateAngle);
		Point3d wallInnerLeft = new Point3d(midLeft.X + wallWidth, midLeft.Y, 0.0);
		Point3d wallInnerRight = new Point3d(midRight.X - wallWidth, midRight.Y, 0.0);
		Point3d topInnerLeft = new Point3d(topLeft.X + wallWidth + chamfer, topLeft.Y, 0.0);
		Point3d topInnerRight = new Point3d(topRight.X - wallWidth - chamfer, topRight.Y, 0.0);
		Point3d chamferLeft = new Point3d(baseLeft.X + (zlW + middleWidth + dbW + chamfer) * Math.Tan(rotateAngle), zlW + middleWidth + dbW + chamfer, 0.0);
		Point3d chamferRight = new Point3d(chamferLeft.X + skewLength, chamferLeft.Y, 0.0);
		// The chamfer points are first placed on the skew line and then moved inward by the wall
		// thickness, so they line up with the inner wall face.
		chamferLeft = new Point3d(chamferLeft.X + wallWidth, chamferLeft.Y, 0.0);
		chamferRight = new Point3d(chamferRight.X - wallWidth, chamferRight.Y, 0.0);
		// The wing wall ends sit at height tmW + eqL1; this reads the eq field even when QtType
		// selects the cq set.
		Point3d wallEndLeft = new Point3d(baseLeft.X + (tmW + eqL1) * Math.Tan(rotateAngle), tmW + eqL1, 0.0);
		Point3d wallEndRight = new Point3d(wallEndLeft.X + skewLength, wallEndLeft.Y, 0.0);
		Point3d wallEndInnerLeft = new Point3d(wallEndLeft.X + wallWidth, wallEndLeft.Y, 0.0);
		Point3d wallEndInnerRight = new Point3d(wallEndRight.X - wallWidth, wallEndRight.Y, 0.0);
		Line midLine = new Line(midLeft, midRight);
		Line topLine = new Line(topLeft, topRight);
		if (IsChaoKou)
		{
			midLine = AcadAssist.ExtendLineBoth(midLine, 0.0 - wallWidth);
			topLine = AcadAssist.ExtendLineBoth(topLine, 0.0 - wallWidth);
		}
		// Only the GuoDu and ZhongLi values draw outline edges here; any other QtType skips
		// straight to the stoppers and bearings.
		if (QtType == AbutmentData.QTType.GuoDu)
		{
			block.AddLine(baseLeft, baseRight, CommonLayer.gz1layer);
			block.AddLine(beamLeft, beamRight, CommonLayer.gz1layer);
			block.AddLine(wallEndLeft, wallEndInnerLeft, CommonLayer.gz1layer);
			block.AddLine(wallEndRight, wallEndInnerRight, CommonLayer.gz1layer);
			block.AddLine(baseLeft, wallEndLeft, CommonLayer.gz1layer);
			block.AddLine(baseRight, wallEndRight, CommonLayer.gz1layer);
			block.AddLine(wallEndInnerLeft, wallInnerLeft, CommonLayer.gz1layer);
			block.AddLine(wallEndInnerRight, wallInnerRight, CommonLayer.gz1layer);
			block.AddLine(wallInnerLeft, wallInnerRight, CommonLayer.gz1layer);
			block.AddLine(chamferLeft, topInnerLeft, CommonLayer.gz1layer);
			block.AddLine(topInnerLeft, topInnerRight, CommonLayer.gz1layer);
			block.AddLine(topInnerRight, chamferRight, CommonLayer.gz1layer);
		}
		else if (QtType == AbutmentData.QTType.ZhongLi)
		{
			block.AddLine(baseLeft, baseRight, CommonLayer.gz1layer);
			block.AddLine(beamLeft, beamRight, CommonLayer.gz1layer);
			block.AddLine(baseLeft, midLeft, CommonLayer.gz1layer);
			block.AddLine(baseRight, midRight, CommonLayer.gz1layer);
			block.AddLine(wallInnerLeft, wallInnerRight, CommonLayer.gz1layer);
			block.AddLine(wallInnerLeft, topInnerLeft, CommonLayer.gz1layer);
			block.AddLine(wallInnerRight, topInnerRight, CommonLayer.gz1layer);
			block.AddLine(topInnerLeft, topInnerRight, CommonLayer.gz1layer);
		}
		if (IsDrawGeneral)
		{
			// The two stacked vertical dimensions start at the rightmost of the base and wall-end
			// corners and measure zlW and then tmW - zlW, so together they span tmW.
			Point3d dimBottom = new Point3d(Math.Max(baseRight.X, wallEndRight.X), baseRight.Y, 0.0);
			Point3d dimMiddle = new Point3d(dimBottom.X, dimBottom.Y + zlW, 0.0);
			Point3d dimTop = new Point3d(dimMiddle.X, dimMiddle.Y + tmW - zlW, 0.0);
			block.AddDimRotated(dimBottom, dimMiddle, -500.0);
			block.AddDimRotated(dimMiddle, dimTop, -500.0);
		}
		// The stopper lines sit blockL1 and blockL2 in from each end of the base, measured along
		// the skew.
		Point3d blockLeftBottom = new Point3d(baseLeft.X + blockL1 / Math.Cos(rotateAngle), baseLeft.Y, 0.0);
		Point3d blockLeftTop = new Point3d(beamLeft.X + blockL1 / Math.Cos(rotateAngle), beamLeft.Y, 0.0);
		Point3d blockRightBottom = new Point3d(baseRight.X - blockL2 / Math.Cos(rotateAngle), baseRight.Y, 0.0);
		Point3d blockRightTop = new Point3d(beamRight.X - blockL2 / Math.Cos(rotateAngle), beamRight.Y, 0.0);
		block.AddLine(blockLeftBottom, blockLeftTop, CommonLayer.gz1layer);
		block.AddLine(blockRightBottom, blockRightTop, CommonLayer.gz1layer);
		// Bearing centre line height is zlW - zzW (710 with defaults); the stoppers and bearing
		// circles are placed on this line.
		Point3d bearingLineStart = new Point3d(baseLeft.X + (zlW - zzW) * Math.Tan(rotateAngle), zlW - zzW, 0.0);
		Vector3d blockDirection = blockLeftBottom.GetVectorTo(blockLeftTop);
		blockDirection.GetNormal();
		Point3d leftStopperPt = new Point3d(bearingLineStart.X + blockL1 / Math.Cos(rotateAngle), bearingLineStart.Y, 0.0);
		block.AddRectangleWithDirect(blockLeftBottom, blockLeftTop, leftStopperPt, xjdkL, xjdkW, CommonLayer.gz1layer);
		// The right stopper is placed LL - blockL2 along the skew from the line start, mirroring
		// the left one; its rectangle is built with top and bottom swapped so it faces the other
		// way.
		Point3d rightStopperPt = new Point3d(bearingLineStart.X + (LL - blockL2) / Math.Cos(rotateAngle), bearingLineStart.Y, 0.0);
		block.AddRectangleWithDirect(blockRightTop, blockRightBottom, rightStopperPt, xjdkL, xjdkW, CommonLayer.gz1layer);
		block.AddTextDim(rightStopperPt, $"{xjdkH}x{xjdkL}x{xjdkW}橡胶挡块", 3, (zlW - zzW) * 1.4 + 1.4 * block.style.DimFirstLayer);
		Point3d centerLineStart = new Point3d(bearingLineStart.X - block.style.DimFirstLayer, bearingLineStart.Y, 0.0);
		Point3d centerLineEnd = new Point3d(bearingLineStart.X + skewLength + 8.0 * block.style.BlockScale, bearingLineStart.Y, 0.0);
		block.AddLine(centerLineStart, centerLineEnd, CommonLayer.cenlayer);
		block.AddTextDimAngle(new Point3d(centerLineEnd.X - block.style.BlockScale, centerLineEnd.Y, 0.0), "支座中心线", 90.0, zzW + 2.0 * block.style.BlockScale, 0.0);
		Point3d bearingDimPt = new Point3d(Math.Max(baseRight.X, beamRight.X) + block.style.BlockScale, baseRight.Y, 0.0);
		block.AddDimContinueVertiDU(bearingDimPt, 0.0 - block.style.DimFirstLayer, zlW - zzW, zzW);
		// Example: with θ = 0 and zzDistToBlock {1000, 2000, 3000}, circles fall at 1000 and 3000
		// past the left stopper, and the final 3000 only feeds the bottom dimension chain.
		List<double> bearingDists = AcadAssist.DoubleListMutilBy(zzDistToBlock, 1.0 / Math.Cos(rotateAngle));
		Point3d firstBearing = default(Point3d);
		Point3d secondBearing = default(Point3d);
		double bearingX = bearingLineStart.X + blockL1 / Math.Cos(rotateAngle);
		// If zzDistToBlock has fewer than two entries, firstBearing stays at the default point
		// (0,0,0), and with fewer than three so does secondBearing; the labels below still use
		// them.
		for (int i = 0; i < bearingDists.Count - 1; i++)
		{
			bearingX += bearingDists[i];
			block.AddCircle(new Point3d(bearingX, bearingLineStart.Y, 0.0), 100.0, CommonLayer.gz3layer);
			if (i == 0)
			{
				firstBearing = new Point3d(bearingX, bearingLineStart.Y, 0.0);
			}
			if (i == 1)
			{
				secondBearing = new Point3d(bearingX, bearingLineStart.Y, 0.0);
			}
		}
		block.AddTextDim(firstBearing, "%%c200x42橡胶支座", 4, (zlW - zzW) * 1.4 + 1.4 * block.style.DimFirstLayer);
		// The end point lies at 45° down and to the right of the first bearing, at 1.4·(zlW - zzW
		// + DimFirstLayer) along the diagonal. Drawing from the second bearing to it ties both
		// bearings to the one label.
		Point3d leaderEnd = new Point3d(firstBearing.X + (zlW - zzW + block.style.DimFirstLayer) * 1.4 * Math.Cos(Math.PI / 4.0), firstBearing.Y - (zlW - zzW + block.style.DimFirstLayer) * 1.4 * Math.Cos(Math.PI / 4.0), 0.0);
		block.AddLine(secondBearing, leaderEnd, CommonLayer.dimlayer);
		// The dimension base is offset by DimFirstLayer perpendicular to the skewed base. The
		// chain then runs blockL1, every bearing spacing and blockL2, all divided by cosθ.
		Point3d bottomDimPt = new Point3d(baseLeft.X - block.style.DimFirstLayer * Math.Sin(rotateAngle), baseLeft.Y - block.style.DimFirstLayer * Math.Cos(rotateAngle), 0.0);
		List<double> bottomDists = new List<double>();
		bottomDists.Add(blockL1 / Math.Cos(rotateAngle));
		bottomDists.AddRange(bearingDists);
		bottomDists.Add(blockL2 / Math.Cos(rotateAngle));
		block.AddDimContinueHori(bottomDimPt, 0.0 - block.style.DimFirstLayer, bottomDists, Math.PI / 2.0 - rotateAngle);
		Point3d sideDimPt = new Point3d(Math.Min(baseLeft.X, wallEndLeft.X) - block.style.DimOffset, baseLeft.Y, 0.0);
		// The side chain uses the same middle band as the drawn geometry, so with IsChaoKou
		// false the three bands add up to more than tmW.
		block.AddDimContinueVertiDU(sideDimPt, block.style.DimFirstLayer, zlW, middleWidth, dbW, ecqL1);
		if (ecqXX > 0.0)
		{
			block.AddTextDim(AcadAssist.Mid(topInnerLeft, chamferLeft), $"{ecqXX}x{ecqXX}", 1);
			block.AddTextDim(AcadAssist.Mid(topInnerRight, chamferRight), $"{ecqXX}x{ecqXX}", 2);
		}
		double axisLength = tmW + eqL1 + 14.0 * block.style.BlockScale;
		// The structure axis runs along x = y·tanθ from 8·BlockScale below the origin to tmW +
		// eqL1 + 14·BlockScale, and is then lengthened by 500 at both ends.
		Point3d start = new Point3d((0.0 - 8.0 * block.style.BlockScale) * Math.Tan(rotateAngle), (0.0 - 8.0) * block.style.BlockScale, 0.0);
		Point3d end = new Point3d(axisLength * Math.Tan(rotateAngle), axisLength, 0.0);
		Line axisLine = new Line(start, end);
		Line extendedAxis = AcadAssist.ExtendLineBoth(axisLine, 500.0);
		extendedAxis.Layer = CommonLayer.cenlayer;
		block.AddEntity(extendedAxis);
		block.AddTextDim(end, "结构中心线", 1);
		// Pile numbers are gathered here instead of in block, so they can be added after the
		// dimension layers are removed further down.
		DatabaseToAcad pileLabels = new DatabaseToAcad(block.style.BlockScale);
		// GuoDu piles need at least one row offset; when sDist is empty the whole pile,
		// wing-dimension and title section is skipped.
		if (QtType == AbutmentData.QTType.GuoDu && sDist.Count > 0)
		{
			Point3d firstRowStart = new Point3d(baseLeft.X + sDist[0] * Math.Tan(rotateAngle), baseLeft.Y + sDist[0], 0.0);
			// With one offset both rows use sDist[0]; with two or more the second row is sDist[0]
			// + sDist[1], and later entries are ignored for placement.
			double secondRowOffset = ((sDist.Count != 1) ? (sDist[0] + sDist[1]) : sDist[0]);
			Point3d secondRowStart = new Point3d(baseLeft.X + secondRowOffset * Math.Tan(rotateAngle), baseLeft.Y + secondRowOffset, 0.0);
			double pileOffset = 0.0;
			for (int j = 0; j < wDist.Count; j++)
			{
				pileOffset += wDist[j];
				Point3d firstRowPile = new Point3d(firstRowStart.X + pileOffset / Math.Cos(rotateAngle), firstRowStart.Y, 0.0);
				Point3d secondRowPile = new Point3d(secondRowStart.X + pileOffset / Math.Cos(rotateAngle), secondRowStart.Y, 0.0);
				// Example with the default wDist and single-line piles: pile offsets are 2000,
				// 6000, 10000 and 14000, with piles 1 and 3 on the first row and 2 and 4 on the
				// second. In double-row mode they are numbered 1–2, 3–4 and so on.
				if (isPileSingleLine)
				{
					Point3d center = ((j % 2 == 0) ? firstRowPile : secondRowPile);
					block.AddPilePlane(center, PileD, 0.0 - rotateAngle, CommonLayer.gz1layer, isCircle: true);
					pileLabels.AddTextDim(center, (j + 1).ToString(), 0);
				}
				else
				{
					block.AddPilePlane(firstRowPile, PileD, 0.0 - rotateAngle, CommonLayer.gz1layer, isCircle: true);
					block.AddPilePlane(secondRowPile, PileD, 0.0 - rotateAngle, CommonLayer.gz1layer, isCircle: true);
					pileLabels.AddTextDim(firstRowPile, (j * 2 + 1).ToString(), 0);
					pileLabels.AddTextDim(secondRowPile, (j * 2 + 2).ToString(), 0);
				}
			}
			block.AddDimAligned(wallEndLeft, wallEndLeft + Vector3d.XAxis * ecqB / Math.Cos(rotateAngle), block.style.DimFirstLayer, Math.PI / 2.0 - rotateAngle);
			block.AddDimAligned(wallEndRight - Vector3d.XAxis * ecqB / Math.Cos(rotateAngle), wallEndRight, block.style.DimFirstLayer, Math.PI / 2.0 - rotateAngle);
			List<double> pileDists = new List<double>(wDist);
			// The last segment closes the chain to LL; with defaults 16000 - 14000 = 2000, and it
			// turns negative if wDist adds up to more than LL.
			pileDists.Add(LL - CalveFen.Math2.sum(wDist));
			List<double> distNeed = AcadAssist.DoubleListMutilBy(pileDists, 1.0 / Math.Cos(rotateAngle));
			Point3d pileDimPt = new Point3d(wallEndLeft.X + block.style.BlockScale * Math.Sin(rotateAngle), wallEndLeft.Y + block.style.BlockScale * Math.Cos(rotateAngle), 0.0);
			block.AddDimContinueHori(pileDimPt, block.style.DimSecondLayer, distNeed, Math.PI / 2.0 - rotateAngle);
			List<double> rowDists = new List<double>(sDist);
			// The row chain adds tmW minus the sum of the offsets. With the defaults this gives
			// 800 and 800, drawn at the first pile spacing plus PileD from the base's left end.
			rowDists.Add(tmW - CalveFen.Math2.sum(sDist));
			Point3d rowDimPt = new Point3d(baseLeft.X + pileDists[0] + PileD, baseLeft.Y, 0.0);
			block.AddDimContinueVertiDU(rowDimPt, 0.0 - block.style.DimForthLayer, rowDists.ToArray());
			block.AddTitle(new Point3d(0.0, (0.0 - 5.0) * block.style.DimFirstLayer, 0.0), "平  面");
		}
		else if (QtType == AbutmentData.QTType.ZhongLi)
		{
			// The body is shorter than LL by tsB1 at each end; its origin sits tsW1 - tsW3 above
			// the base line (-500 with defaults), so its front edge lies below the base.
			double bodyLength = DL + DR - 2.0 * tsB1;
			Point3d bodyOrigin = new Point3d(Math.Tan(rotateAngle) * (tsW1 - tsW3), tsW1 - tsW3, 0.0);
			Point3d[] bodyPts = new Point3d[14];
			bodyPts[0] = new Point3d(bodyOrigin.X - (DL - tsB1) / Math.Cos(rotateAngle), bodyOrigin.Y, 0.0);
			bodyPts[1] = new Point3d(bodyPts[0].X + bodyLength / Math.Cos(rotateAngle), bodyPts[0].Y, 0.0);
			bodyPts[2] = new Point3d(bodyPts[0].X + tsW3 * Math.Tan(rotateAngle), bodyPts[0].Y + tsW3, 0.0);
			bodyPts[3] = new Point3d(bodyPts[1].X + tsW3 * Math.Tan(rotateAngle), bodyPts[1].Y + tsW3, 0.0);
			bodyPts[4] = new Point3d(bodyPts[0].X + (tsW3 + tsWs) * Math.Tan(rotateAngle), bodyPts[0].Y + tsW3 + tsWs, 0.0);
			bodyPts[5] = new Point3d(bodyPts[1].X + (tsW3 + tsWs) * Math.Tan(rotateAngle), bodyPts[1].Y + tsW3 + tsWs, 0.0);
			// Points 4–7 and 12–13 are first placed on the skewed outer edge, then pulled inward
			// by cqB1 or cqB2 at each end to form the inner wall faces.
			bodyPts[4] = new Point3d(bodyPts[4].X + cqB1 / Math.Cos(rotateAngle), bodyPts[4].Y, 0.0);
			bodyPts[5] = new Point3d(bodyPts[5].X - cqB1 / Math.Cos(rotateAngle), bodyPts[5].Y, 0.0);
			bodyPts[6] = new Point3d(bodyPts[0].X + tsWx * Math.Tan(rotateAngle), bodyPts[0].Y + tsWx, 0.0);
			bodyPts[7] = new Point3d(bodyPts[1].X + tsWx * Math.Tan(rotateAngle), bodyPts[1].Y + tsWx, 0.0);
			bodyPts[6] = new Point3d(bodyPts[6].X + cqB2 / Math.Cos(rotateAngle), bodyPts[6].Y, 0.0);
			bodyPts[7] = new Point3d(bodyPts[7].X - cqB2 / Math.Cos(rotateAngle), bodyPts[7].Y, 0.0);
			bodyPts[8] = new Point3d(bodyPts[0].X + (tsW3 + tsWs + tsW2 + cqL1) * Math.Tan(rotateAngle), bodyPts[0].Y + (tsW3 + tsWs + tsW2 + cqL1), 0.0);
			bodyPts[9] = new Point3d(bodyPts[1].X + (tsW3 + tsWs + tsW2 + cqL1) * Math.Tan(rotateAngle), bodyPts[1].Y + (tsW3 + tsWs + tsW2 + cqL1), 0.0);
			bodyPts[10] = new Point3d(bodyPts[8].X + cqB1 / Math.Cos(rotateAngle), bodyPts[8].Y, 0.0);
			bodyPts[11] = new Point3d(bodyPts[9].X - cqB1 / Math.Cos(rotateAngle), bodyPts[9].Y, 0.0);
			// The wing walls end at the depth tsW3 + tsWs + tsW2 + cqL1, and the inner corners
			// 12–13 stop cqLx short of that.
			double wingEnd = tsW3 + tsWs + tsW2 + cqL1 - cqLx;
			bodyPts[12] = new Point3d(bodyPts[0].X + wingEnd * Math.Tan(rotateAngle), bodyPts[0].Y + wingEnd, 0.0);
			bodyPts[13] = new Point3d(bodyPts[1].X + wingEnd * Math.Tan(rotateAngle), bodyPts[1].Y + wingEnd, 0.0);
			bodyPts[12] = new Point3d(bodyPts[12].X + cqB2 / Math.Cos(rotateAngle), bodyPts[12].Y, 0.0);
			bodyPts[13] = new Point3d(bodyPts[13].X - cqB2 / Math.Cos(rotateAngle), bodyPts[13].Y, 0.0);
			block.AddLine(bodyPts[0], bodyPts[1], CommonLayer.gz1layer);
			block.AddLine(bodyPts[2], bodyPts[3], CommonLayer.gz2layer);
			block.AddLine(bodyPts[4], bodyPts[5], CommonLayer.gz2layer);
			block.AddLine(bodyPts[6], bodyPts[7], CommonLayer.gz1layer);
			block.AddLine(bodyPts[8], bodyPts[10], CommonLayer.gz1layer);
			block.AddLine(bodyPts[9], bodyPts[11], CommonLayer.gz1layer);
			block.AddLine(bodyPts[0], bodyPts[8], CommonLayer.gz1layer);
			block.AddLine(bodyPts[1], bodyPts[9], CommonLayer.gz1layer);
			block.AddLine(bodyPts[4], bodyPts[10], CommonLayer.gz1layer);
			block.AddLine(bodyPts[5], bodyPts[11], CommonLayer.gz1layer);
			block.AddLine(bodyPts[6], bodyPts[12], CommonLayer.gz1layer);
			block.AddLine(bodyPts[7], bodyPts[13], CommonLayer.gz1layer);
			block.AddLine(bodyPts[10], bodyPts[12], CommonLayer.gz1layer);
			block.AddLine(bodyPts[11], bodyPts[13], CommonLayer.gz1layer);
			block.AddLine(bodyPts[4], bodyPts[6], CommonLayer.gz1layer);
			block.AddLine(bodyPts[5], bodyPts[7], CommonLayer.gz1layer);
			// The cap starts ctL1 in front of the body origin and reaches ctB1 past DL and DR on
			// each side, so its front edge is LL + 2·ctB1 long along the skew.
			Point3d capOrigin = new Point3d(bodyOrigin.X + Math.Tan(rotateAngle) * (0.0 - ctL1), bodyOrigin.Y - ctL1, 0.0);
			Point3d[] capPts = new Point3d[8];
			capPts[0] = new Point3d(capOrigin.X - (DL + ctB1) / Math.Cos(rotateAngle), capOrigin.Y, 0.0);
			capPts[1] = new Point3d(capPts[0].X + (DL + DR + 2.0 * ctB1) / Math.Cos(rotateAngle), capPts[0].Y, 0.0);
			capPts[2] = new Point3d(capPts[0].X + ctWx2 * Math.Tan(rotateAngle), capPts[0].Y + ctWx2, 0.0);
			capPts[3] = new Point3d(capPts[1].X + ctWx2 * Math.Tan(rotateAngle), capPts[1].Y + ctWx2, 0.0);
			capPts[4] = new Point3d(capPts[2].X + ctBcqx / Math.Cos(rotateAngle), capPts[2].Y, 0.0);
			capPts[5] = new Point3d(capPts[3].X - ctBcqx / Math.Cos(rotateAngle), capPts[3].Y, 0.0);
			// The cap's back edge at depth ctWx1 is inset by ctBcqx at each end, and the wing
			// parts of the cap reach back to ctWx2.
			capPts[6] = new Point3d(capPts[0].X + ctBcqx / Math.Cos(rotateAngle) + ctWx1 * Math.Tan(rotateAngle), capPts[0].Y + ctWx1, 0.0);
			capPts[7] = new Point3d(capPts[1].X - ctBcqx / Math.Cos(rotateAngle) + ctWx1 * Math.Tan(rotateAngle), capPts[1].Y + ctWx1, 0.0);
			block.AddLine(capPts[0], capPts[1], CommonLayer.gz1layer);
			block.AddLine(capPts[0], capPts[2], CommonLayer.gz1layer);
			block.AddLine(capPts[1], capPts[3], CommonLayer.gz1layer);
			block.AddLine(capPts[2], capPts[4], CommonLayer.gz1layer);
			block.AddLine(capPts[3], capPts[5], CommonLayer.gz1layer);
			block.AddLine(capPts[4], capPts[6], CommonLayer.gz1layer);
			block.AddLine(capPts[5], capPts[7], CommonLayer.gz1layer);
			block.AddLine(capPts[6], capPts[7], CommonLayer.gz1layer);
			// Unlike the GuoDu branch, sDist is indexed here with no count check, so it must hold
			// at least one entry.
			double firstRowOffset = sDist[0];
			double secondRowOffset = ((sDist.Count != 1) ? (sDist[0] + sDist[1]) : sDist[0]);
			double pileOffset = 0.0;
			for (int k = 0; k < wDist.Count; k++)
			{
				// The cap piles always alternate rows by index: even k uses the first offset and
				// odd k the second. Spacing starts from the cap's front-left corner, not the base.
				double rowOffset = ((k % 2 == 0) ? firstRowOffset : secondRowOffset);
				pileOffset += wDist[k];
				Point3d pilePt = new Point3d(capPts[0].X + pileOffset / Math.Cos(rotateAngle) + rowOffset * Math.Tan(rotateAngle), capPts[0].Y + rowOffset, 0.0);
				block.AddPilePlane(pilePt, PileD, 0.0 - rotateAngle, CommonLayer.gz2layer, isCircle: true);
				pileLabels.AddTextDim(pilePt, (k + 1).ToString(), 0);
			}
			// One more pile is placed in each cap wing, ctPileX in front of its back corner, and
			// numbered wDist.Count + 1 and + 2 after the cap piles.
			Point3d leftWingPile = new Point3d(capPts[2].X + ctBcqx * 0.5 - ctPileX * Math.Tan(rotateAngle), capPts[2].Y - ctPileX, 0.0);
			Point3d rightWingPile = new Point3d(capPts[5].X + ctBcqx * 0.5 - ctPileX * Math.Tan(rotateAngle), capPts[5].Y - ctPileX, 0.0);
			block.AddPilePlane(leftWingPile, PileD, 0.0 - rotateAngle, CommonLayer.gz2layer, isCircle: true);
			block.AddPilePlane(rightWingPile, PileD, 0.0 - rotateAngle, CommonLayer.gz2layer, isCircle: true);
			pileLabels.AddTextDim(leftWingPile, (wDist.Count + 1).ToString(), 0);
			pileLabels.AddTextDim(rightWingPile, (wDist.Count + 2).ToString(), 0);
			block.AddDimAligned(capPts[2], capPts[2] + Vector3d.XAxis * ctBcqx / Math.Cos(rotateAngle), block.style.DimFirstLayer, Math.PI / 2.0 - rotateAngle);
			block.AddDimAligned(capPts[3] - Vector3d.XAxis * ctBcqx / Math.Cos(rotateAngle), capPts[3], block.style.DimFirstLayer, Math.PI / 2.0 - rotateAngle);
			Point3d dimDrawPt = capPts[2];
			List<double> pileDists = new List<double>(wDist);
			// Here the closing segment covers the wider cap, so with defaults it is 16000 + 400 -
			// 14000 = 2400.
			pileDists.Add(LL + ctB1 * 2.0 - CalveFen.Math2.sum(wDist));
			List<double> distNeed = AcadAssist.DoubleListMutilBy(pileDists, 1.0 / Math.Cos(rotateAngle));
			Point3d pileDimPt = new Point3d(dimDrawPt.X + block.style.BlockScale * Math.Sin(rotateAngle), dimDrawPt.Y + block.style.BlockScale * Math.Cos(rotateAngle), 0.0);
			block.AddDimContinueHori(pileDimPt, block.style.DimSecondLayer, distNeed, Math.PI / 2.0 - rotateAngle);
			Point3d capMid = AcadAssist.Mid(capPts[0], capPts[1]);
			block.AddTitle(new Point3d(capMid.X, capMid.Y - block.style.DimThirdLayer, 0.0), "平  面");
		}
		// For the general drawing, the dimension and centre-line layers are removed once
		// everything is drawn; pileLabels is a separate block and is not affected.
		if (IsDrawGeneral)
		{
			block.RemoveDimLayer();
			block.RemoveLayer(CommonLayer.cenlayer);
		}
		// Appending after the removal step keeps the pile numbers in the block even when
		// IsDrawGeneral strips the dimension layer.
		if (IsDimPile)
		{
			block.Append(pileLabels);
		}
	}
}
