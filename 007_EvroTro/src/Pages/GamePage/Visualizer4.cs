/*
 * Draws a scrolling pitch-practice view on a SkiaSharp canvas. It shows a time window that follows
 * Position, word and phonetic subtitles, the user's pitch line, target star blocks taken from the
 * creator's pitch, and a red playhead. Each layer lives in its own full-size off-screen bitmap
 * that property setters or explicit Update calls redraw, while OnPaintSurface only resizes those
 * bitmaps and stacks them over the subtitles. Every layer uses the same window rule: the visible
 * span in seconds is the width divided by the points-per-second constant, with the playhead at
 * five sixths of the width once past the start. Setting CreatorPointsSource builds the target
 * blocks that UpdateGuidingRectsBackBuffer draws and CalcHitCount scores against UserPointsSource,
 * and Start keeps requesting repaints until Stop is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using EvroTro.Core;
using EvroTro.Services.Data.Models;
using EvroTro.Services.LoessInterpolator;
using EvroTro.Views;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using System.IO;


namespace EvroTro.Pages.GamePage
{
	/// <summary>
	/// Two layouts are chosen by canvas width: 1080 pixels or more uses the larger text sizes,
	/// offsets and the FHD points-per-second constant, anything narrower the HD ones.
	/// </summary>
	public class Visualizer4 : SKCanvasView
	{
		/// <summary>
		/// Layer for the target star blocks, drawn by DrawBlocks from UpdateGuidingRectsBackBuffer;
		/// CalcHitCount reads only its size.
		/// </summary>
		readonly Visualizer4BackBuffer backBuffer = new Visualizer4BackBuffer();
		/// <summary>
		/// Holds the red line drawn from UserPointsSource by UpdateUserPointsBackBuffer.
		/// </summary>
		readonly Visualizer4BackBuffer backBufferCreator = new Visualizer4BackBuffer();
		/// <summary>
		/// UpdateCreatorPointsBackBuffer clears this layer each time it runs.
		/// </summary>
		readonly Visualizer4BackBuffer backBufferPoint = new Visualizer4BackBuffer();
		/// <summary>
		/// Playhead layer: the red vertical line and the triangle marking the user's latest pitch,
		/// redrawn whenever Position or DrawTrack changes.
		/// </summary>
		readonly Visualizer4BackBuffer backBufferBlockPoint = new Visualizer4BackBuffer();
		/// <summary>
		/// Static line at x = 20 toggled by InitialiseTrackLine; it is stacked last, so it sits
		/// above every other layer.
		/// </summary>
		readonly Visualizer4BackBuffer trackLineBackBuffer = new Visualizer4BackBuffer();

		/// <summary>
		/// Thin grey stroke used for the staff lines in DrawStaffLines.
		/// </summary>
		readonly SKPaint trackLinePaint = new SKPaint
		{
			Style = SKPaintStyle.Stroke,
			Color = SKColors.Gray,
			StrokeWidth = 2
		};

		/// <summary>
		/// Red 9-pixel stroke for the playhead, also used for the static line in updateTrackLine.
		/// </summary>
		readonly SKPaint playHeadPaint = new SKPaint
		{
			Style = SKPaintStyle.StrokeAndFill,
			Color = new SKColor(173, 0, 0),
			IsAntialias = true,
			StrokeWidth = 9
		};

		/// <summary>
		/// Fill for the triangle pointing at the user's latest pitch beside the playhead.
		/// </summary>
		readonly SKPaint fillHitArea = new SKPaint
		{
			Style = SKPaintStyle.Fill,
			Color = new SKColor(173, 0, 0),
			IsAntialias = true
		};

		/// <summary>
		/// Fully transparent, so drawing with it leaves the track-line layer looking cleared.
		/// </summary>
		readonly SKPaint trackLineEnablePaint = new SKPaint
		{
			Style = SKPaintStyle.StrokeAndFill,
			Color = SKColors.Transparent,
			IsAntialias = true,
			StrokeWidth = 0
		};


		readonly SKPaint toTheRightLinePaint = new SKPaint
		{
			Style = SKPaintStyle.Stroke,
			Color = SKColors.Green,
			StrokeJoin = SKStrokeJoin.Bevel,
			StrokeCap = SKStrokeCap.Round,
			IsAntialias = true,
			StrokeWidth = 12
		};

		/// <summary>
		/// Red 15-pixel stroke for the user's pitch polyline; round caps and bevel joins soften the
		/// segment ends.
		/// </summary>
		readonly SKPaint pathPaint = new SKPaint
		{
			Style = SKPaintStyle.Stroke,
			Color = new SKColor(173, 0, 0),
			StrokeJoin = SKStrokeJoin.Bevel,
			StrokeCap = SKStrokeCap.Round,
			IsAntialias = true,
			StrokeWidth = 15
		};


		readonly SKPaint userPointPaint = new SKPaint()
		{
			Style = SKPaintStyle.Stroke,
			Color = new SKColor(0, 0, 255),
			IsAntialias = true,
			StrokeWidth = 6
		};

		readonly SKPaint blockHitTestPaint = new SKPaint
		{
			Style = SKPaintStyle.Fill,
			Color = new SKColor(26, 92, 255),
			IsAntialias = true
		};

		/// <summary>
		/// Last surface info seen in OnPaintSurface; GetPointPerSecond reads its width, so before
		/// the first paint the width is 0 and the HD rate is used.
		/// </summary>
		public SKImageInfo info;
		/// <summary>
		/// Rebuilt by UpdateCreatorPointsBackBuffer from the creator points; CalcHitCount reads its
		/// points.
		/// </summary>
		SKPath progressPath = new SKPath();
		/// <summary>
		/// Replaced with a fresh path on each redraw of the user line.
		/// </summary>
		SKPath trackPath = new SKPath();
		/// <summary>
		/// One entry per target block, in the same order as rects; UpdateGuidingRectsBackBuffer
		/// reads it by the index of each filtered rect.
		/// </summary>
		List<CreatorSoundWaveData> blocksDataList = new List<CreatorSoundWaveData>();
		public SKCanvas canvas;

		readonly SKPaint subtitlesPaint;
		readonly SKPaint toTheRightArrowPhonemePaint;
		/// <summary>
		/// Owns the embedded font stream (the true flag disposes it with this wrapper) and stays
		/// referenced through this field.
		/// </summary>
		readonly SKManagedStream managedFontFile;

		SKTypeface subtitlesTypeFace;

		IEnumerable<WavePoint> pointsSource;
		IEnumerable<WavePoint> userPointsSource;
		IEnumerable<WavePoint> creatorPointsSource;
		PackageWordSubtitle[] subtitles;

		/// <summary>
		/// Top 48 and bottom 4 pixels of padding, so VerticalThickness is 52; horizontal padding is
		/// zero.
		/// </summary>
		Thickness outerPadding = new Thickness(0, 48, 0, 4);
		/// <summary>
		/// Frequencies from 20 to 100 map linearly onto the plot height; values outside this range
		/// are dropped or split the lines.
		/// </summary>
		Range<int> frequencyRange = new Range<int> { From = 20, To = 100 };
		/// <summary>
		/// Loop flag for Start; cleared by Stop through ReplaceIsRunning.
		/// </summary>
		bool isRunning;
		readonly object runningLocker = new object();

		TimeSpan position;
		bool drawTrack;
		bool initTrackLine;
		/// <summary>
		/// True for canvases at least 1080 wide; set by DrawStaffLines or by callers, and read for
		/// the star, playhead and static-line offsets.
		/// </summary>
		public bool isHFD;
		IEnumerable<WaveRectangle> guidingRectsSource;
		/// <summary>
		/// Current target blocks, replaced by UpdateCreatorPointsBackBuffer with at most one block.
		/// </summary>
		WaveRectangle[] rects;

		/// <summary>
		/// Result of the last CalcHitCount pass.
		/// </summary>
		public int totalCount;
		/// <summary>
		/// Number of blocks chosen by the last creator pass, 0 or 1.
		/// </summary>
		public int existedBlock;


		/// <summary>
		/// Loads the embedded TrueType font and builds the two shared text paints; subtitle drawing
		/// creates its own per-word paints instead.
		/// </summary>
		public Visualizer4()
		{
			var fontStream = Assembly.GetAssembly(typeof(App)).GetManifestResourceStream("EvroTro.TestFontData.ttf");
			managedFontFile = new SKManagedStream(fontStream, true);

			var typeface = SKTypeface.FromStream(managedFontFile);
			subtitlesPaint = new SKPaint
			{
				Style = SKPaintStyle.Fill,
				Color = new SKColor(74, 0, 255),
				Typeface = typeface,
				IsAntialias = true,
				TextSize = 36
			};

			toTheRightArrowPhonemePaint = new SKPaint
			{
				Style = SKPaintStyle.Fill,
				Color = new SKColor(74, 0, 255),
				IsAntialias = true,
				TextSize = 44
			};
		}


		/// <summary>
		/// Each paint first makes sure every layer bitmap matches the surface size, then clears the
		/// screen and draws the subtitles straight onto it. It then stacks the layers in a fixed
		/// order: user line, creator layer, star blocks, playhead, static line. Later layers cover
		/// earlier ones.
		/// </summary>
		protected override void OnPaintSurface(SKPaintSurfaceEventArgs args)
		{
			base.OnPaintSurface(args);

			info = args.Info;
			var surface = args.Surface;
			canvas = surface.Canvas;

			// Update backbuffers (if necessary)
			UpdateBackBuffer(backBufferCreator, info);
			UpdateBackBuffer(backBufferPoint, info);
			UpdateBackBuffer(backBufferBlockPoint, info);
			UpdateBackBuffer(backBuffer, info);
			UpdateBackBuffer(trackLineBackBuffer, info);

			// Clearing is needed because the subtitles are drawn straight onto the surface every
			// frame rather than into a layer.
			canvas.Clear();
			DrawTrackRect(canvas, info);

			// Draw from back buffer
			DrawFromBackBuffer(backBufferCreator, canvas, info.Rect);
			DrawFromBackBuffer(backBufferPoint, canvas, info.Rect);
			DrawFromBackBuffer(backBuffer, canvas, info.Rect);
			DrawFromBackBuffer(backBufferBlockPoint, canvas, info.Rect);
			DrawFromBackBuffer(trackLineBackBuffer, canvas, info.Rect);
		}

		void DrawTrackRect(SKCanvas canvas, SKImageInfo info)
		{
			DrawWaveform(canvas, info);
			DrawTrackLineColor(canvas, info);
		}
		/// <summary>
		/// Picks the horizontal density from the last painted width, using the FHD constant at 1080
		/// pixels or more. Every x coordinate is seconds times this value, so the visible span is
		/// the width divided by it.
		/// </summary>
		int GetPointPerSecond()
		{
			return info.Width >= 1080 ? AppConstants.PointsPerSecondForFHD : AppConstants.PointsPerSecondForHD;
		}
		/// <summary>
		/// Draws each visible subtitle word and its phonetic form straight onto the screen canvas.
		/// This happens before the layers are stacked, so stars and lines can cover the text.
		/// </summary>
		void DrawTrackLineColor(SKCanvas canvas, SKImageInfo info)
		{
			int width = info.Width;
			int height = info.Height - (int)outerPadding.VerticalThickness;
			// xScale is the number of seconds that fit across the width, not pixels per second.
			double xScale = (double)width / GetPointPerSecond();

			// The window spans five sixths of xScale before Position and one sixth after, so the
			// playhead sits at five sixths of the width. With xScale 6 s and Position 10 s the
			// window is 5 to 11 s. At Position 2 s the start would be -3, so the window is pinned
			// to 0 to 6 s and the playhead moves in from the left edge instead.
			var start = Position.TotalSeconds - xScale * 5 / 6;
			var end = Position.TotalSeconds + xScale / 6;

			if (start < 0)
			{
				start = 0;
				end = xScale;
			}
			var moduleRange = new Range<TimeSpan>(TimeSpan.FromSeconds(start), TimeSpan.FromSeconds(end));
			// A word is shown only while its end time lies strictly inside the window, so it
			// appears once its end scrolls in, even if its start is still off-screen.
			IEnumerable<PackageWordSubtitle> visibleSubs = subtitles?.Where(e => e.EndTime > moduleRange.From.TotalSeconds && e.EndTime < moduleRange.To.TotalSeconds);
			if (visibleSubs != null)
			{
				foreach (var word in visibleSubs)
				{
					// Each word is centred on the midpoint of its start and end times, mapped to x
					// in the same way as the pitch points.
					var middle = (word.StartTime + word.EndTime) / 2;

					var phonemeX = (middle - moduleRange.From.TotalSeconds) * GetPointPerSecond();

					// The word under the playhead is drawn red and 5 pixels larger than the
					// others.
					var isDominate = word.StartTime <= Position.TotalSeconds && word.EndTime >= Position.TotalSeconds;

					// For LanguageId 1 the typeface is matched on a fixed phonetic character;
					// otherwise it is matched on the first character of each string, so the system
					// font chosen covers that script.
					var fontPhoneme = word.LanguageId == 1 ? SKFontManager.Default.MatchCharacter('ɛ') : SKFontManager.Default.MatchCharacter(word.SubtitlesPhonetic[0]);
					var fontText = word.LanguageId == 1 ? SKFontManager.Default.MatchCharacter('ɛ') : SKFontManager.Default.MatchCharacter(word.SubtitlesText[0]);

					var textPaint = new SKPaint
					{
						Style = SKPaintStyle.Fill,
						Color = isDominate ? new SKColor(173, 0, 0) : SKColors.DarkSlateBlue,
						Typeface = fontText,
						IsAntialias = true,
						TextSize = (int)(info.Width >= 1080 ? (isDominate ? 60 : 55) : (isDominate ? 45 : 40))
					};

					var phonemePaint = new SKPaint
					{
						Style = SKPaintStyle.Fill,
						Color = isDominate ? new SKColor(173, 0, 0) : SKColors.DarkSlateBlue,
						Typeface = fontPhoneme,
						IsAntialias = true,
						TextSize = (int)(info.Width >= 1080 ? (isDominate ? 60 : 55) : (isDominate ? 45 : 40))
					};

					// The phonetic line sits lower (130 or 102) and the word itself at y 45; both
					// are centred on phonemeX by subtracting half their measured width.
					var phonemeY = info.Width >= 1080 ? 130 : 102;

					canvas.DrawText(word.SubtitlesPhonetic, (float)phonemeX - (phonemePaint.MeasureText(word.SubtitlesPhonetic) / 2), (float)phonemeY, phonemePaint);
					canvas.DrawText(word.SubtitlesText, (float)phonemeX - (textPaint.MeasureText(word.SubtitlesText) / 2), 45f, textPaint);
				}
			}
		}

		/// <summary>
		/// Stretches the layer bitmap over the surface rect; after UpdateBackBuffer the sizes
		/// match, so no scaling occurs.
		/// </summary>
		void DrawFromBackBuffer(Visualizer4BackBuffer buffer, SKCanvas canvas, SKRectI rect)
		{
			// Draw back buffer to screen
			canvas.DrawBitmap(buffer.Bitmap, rect);
		}

		/// <summary>
		/// Update backbuffer, if info has changed
		/// </summary>
		void UpdateBackBuffer(Visualizer4BackBuffer buffer, SKImageInfo info)
		{
			// A new bitmap is made only when missing or when the surface size changed, for example
			// on rotation; otherwise the layer keeps its drawn content between frames.
			if (buffer.Bitmap == null || buffer.Bitmap.Info.Size != info.Size)
				buffer.Update(new SKBitmap(info));
		}

		void DrawWaveform(SKCanvas canvas, SKImageInfo info)
		{
		}

		/// <summary>
		/// Draw staff lines
		/// </summary>
		void DrawStaffLines(SKCanvas canvas, SKImageInfo info)
		{
			// Draws three horizontal lines dividing the padded plot into four bands, each moved 70
			// pixels down. With a plot 400 high the gap is 100, so the lines land at bottom-30,
			// bottom-130 and bottom-230.
			isHFD = info.Width >= 1080;

			var rect = SKRect.Create((float)outerPadding.Left, (float)outerPadding.Top, (float)(info.Width - outerPadding.HorizontalThickness), (float)(info.Height - outerPadding.VerticalThickness));

			const int lineCount = 4;
			float lineGap = rect.Height / lineCount;

			for (int i = 1; i <= lineCount - 1; i++)
			{
				int y = (int)(rect.Bottom - i * lineGap);
				canvas.DrawLine(rect.Left, y + 70, rect.Right, y + 70, trackLinePaint);
			}
		}
			
		/// <summary>
		/// Setting the position redraws only the playhead layer; the pitch lines and blocks scroll
		/// only when their own Update methods run again.
		/// </summary>
		public TimeSpan Position
		{
			get => position;
			set
			{
				position = value;

				UpdatePositionBackBuffer();
			}
		}

		/// <summary>
		/// Redraws the playhead layer for the current Position when DrawTrack is on; with DrawTrack
		/// off the layer is left cleared.
		/// </summary>
		void UpdatePositionBackBuffer()
		{
			var buffer = backBufferBlockPoint;

			if (buffer.Bitmap == null)
				return;
			buffer.Canvas.Clear();

			if (DrawTrack)
			{
				float playheadX;
				// Unlike the other layers, height here is the full bitmap height, not reduced by
				// the padding.
				int width = buffer.Bitmap.Width;
				int height = buffer.Bitmap.Height;

				double xScale = (double)width / GetPointPerSecond();

				var start = Position.TotalSeconds - xScale * 5 / 6;
				var end = Position.TotalSeconds + xScale / 6;

				if (start < 0)
				{
					start = 0;
					end = xScale;
				}

				var moduleRange = new Range<TimeSpan>(TimeSpan.FromSeconds(start), TimeSpan.FromSeconds(end));

				// Playhead x is Position's offset into the window times points per second; past
				// the start of the track it is five sixths of the width.
				playheadX = (float)((Position.TotalSeconds - moduleRange.From.TotalSeconds) * GetPointPerSecond());

                // The latest user point is marked beside the playhead only when its frequency is
                // within 20..100.
                var lastpointInSix = UserPointsSource?.LastOrDefault();
				if (lastpointInSix != null)
				{
                    var f = lastpointInSix.Value.Frequency;
					if (f >= frequencyRange.From && f <= frequencyRange.To)
					{
                        // normalizedFreq is 1 at 20 and 0 at 100, so higher pitch goes up; for
                        // example, 60 gives 0.5 and y = 48 + half the height - 20.
                        var normalizedFreq = 1.0 - (double)(f - frequencyRange.From) / (frequencyRange.To - frequencyRange.From);

                        int y = (int)(outerPadding.Top + height * normalizedFreq) - 20;

                        var triPath = new SKPath();
						// A right-pointing triangle reaching 32 pixels each way, with its flat
						// side on the playhead.
						triPath.AddPoly(new[]
						{
                            new SKPoint(playheadX, y + 32),
                            new SKPoint(playheadX + 32, y),
                            new SKPoint(playheadX, y - 32)
                        }, true);

                        buffer.Canvas.DrawPath(triPath, fillHitArea);
					}
				}
                
                float lineStartPosition;
                
                // The playhead starts below the top padding plus 128 on wide screens or 69
                // otherwise, which keeps the subtitle rows clear, and runs down to the bitmap
                // height.
                if(isHFD == true){
                    lineStartPosition = 128;
                }else{
                    lineStartPosition = 69;
                }
                
                // Track line
				buffer.Canvas.DrawLine(playheadX, (float)outerPadding.Top + lineStartPosition, playheadX, height, playHeadPaint);
			}
		}

		/// <summary>
		/// Redraws the star layer, drawing each visible target block red if the user's pitch
		/// touched it and grey otherwise. Only blocks whose start is before Position can turn red.
		/// isUserTurn enables the interpolated check between user points; without it, only points
		/// that fall directly inside the block count.
		/// </summary>
		public void UpdateGuidingRectsBackBuffer(bool isUserTurn)
		{
			var buffer = backBuffer;

			if (buffer.Bitmap == null)
				return;
			buffer.Canvas.Clear();

			int width = buffer.Bitmap.Width;
			int height = buffer.Bitmap.Height - (int)outerPadding.VerticalThickness;

			double xScale = (double)width / GetPointPerSecond();

			// staffGap is an eighth of the plot height and sizes the offset from block centre to
			// the star's drawing corner.
			var staffGap = height / 8;

			var start = Position.TotalSeconds - xScale * 5 / 6;
			var end = Position.TotalSeconds + xScale / 6;

			if (start < 0)
			{
				start = 0;
				end = xScale;
			}

			var moduleRange = new Range<TimeSpan>(TimeSpan.FromSeconds(start), TimeSpan.FromSeconds(end));

			// Blocks are kept only while their end time is strictly inside the window.
			var rects = this.rects?.Cast<WaveRectangle>().Where(e => e.Time.To > moduleRange.From && e.Time.To < moduleRange.To).ToArray();

            var userPoints = UserPointsSource?.Where(e => e.Time >= moduleRange.From && e.Time <= moduleRange.To).ToArray();

			// Offsets used for the star position: 29 for both on wide screens, 6 and 17 otherwise.
			var spaceZone_X = isHFD == true ? 29 : 6;
			var spaceZone_Y = isHFD == true ? 29 : 17;

			try
			{
				if (rects != null)
				{
					for (int i = 0; i < rects.Length; i++)
					{
						WaveRectangle rect = rects[i];
						bool isConnected = false;

						// blocksDataList is read at the position in the filtered array, so its
						// order must line up with this.rects; subtracting half of staffGap less
						// the spacing moves from the block centre to the star's top-left corner.
						var blockCenterX = blocksDataList[i].BlocksPoint.X - ((staffGap - spaceZone_Y) / 2);
						var blockCenterY = blocksDataList[i].BlocksPoint.Y - ((staffGap - spaceZone_X) / 2);

						if (rect.Time.From < Position)
						{
							TimeSpan rectStartTime = rect.Time.From;
							// The block's time span is extended by 155 ms at the end to catch late
							// points.
							TimeSpan rectEndTime = rect.Time.To.Add(new TimeSpan(0, 0, 0, 0, 155));

							Range<int> rectFreqRange = rect.Frequence;
							// The tolerance depends on the block's top. For tops at or below 70, a
							// point must be strictly above From+2 and at most To-2; higher blocks
							// accept From-4 to To-3. For a block of 55..65 that means frequencies
							// above 57 up to 63.
							var points = rectFreqRange.To <= 70 ? userPoints?.Where(e => e.Time >= rectStartTime && e.Time <= rectEndTime && e.Frequency > rectFreqRange.From + 2 && e.Frequency <= rectFreqRange.To - 2) : userPoints?.Where(e => e.Time >= rectStartTime && e.Time <= rectEndTime && e.Frequency >= rectFreqRange.From - 4 && e.Frequency <= rectFreqRange.To - 3);

							if (isUserTurn)
							{
								// No user point falls in the block directly, so each pair of
								// neighbouring user points is checked at both ends and at five
								// evenly spaced positions one sixth apart between them, using the
								// wider From-4..To-3 band.
								if (points == null || !points.Any())
								{
									var timeList = userPoints?.Select(e => e.Time);
									var freqList = userPoints?.Select(e => e.Frequency);
									var recTime = rect.Time;
									var recFreq = rect.Frequence;

									for (int count = timeList?.Count() ?? 0, k = 0; k < count; k++)
									{
										// Stopping before the last element keeps ElementAt(k + 1)
										// in range.
										if (timeList.ElementAt(k) != timeList.Last())
										{
											var time = timeList.ElementAt(k);
											var nextTime = timeList.ElementAt(k + 1);

											var freq = freqList.ElementAt(k);
											var nextFreq = freqList.ElementAt(k + 1);

											// A pair is skipped when the frequency changes by less
											// than 1 or when either end is 0.
											if (Math.Abs(nextFreq - freq) >= 1)
												if (freq != 0 && nextFreq != 0)
                                            {
                                                // With times 1.0 s and 1.6 s and frequencies 50 and
                                                // 62, the samples fall at 1.1, 1.2, 1.3, 1.4 and 1.5
                                                // s with frequencies 52, 54, 56, 58 and 60.
                                                var time_20 = new TimeSpan(time.Ticks + (nextTime - time).Ticks / 6);
                                                var freq_20 = freq + (nextFreq - freq) / 6;

                                                var time_40 = new TimeSpan(time.Ticks + (nextTime - time).Ticks * 2 / 6);
                                                var freq_40 = freq + (nextFreq - freq) * 2 / 6;

                                                var time_60 = new TimeSpan(time.Ticks + (nextTime - time).Ticks * 3 / 6);
                                                var freq_60 = freq + (nextFreq - freq) * 3 / 6;

                                                var time_80 = new TimeSpan(time.Ticks + (nextTime - time).Ticks * 4 / 6);
                                                var freq_80 = freq + (nextFreq - freq) * 4 / 6;

                                                var time_100 = new TimeSpan(time.Ticks + (nextTime - time).Ticks * 5 / 6);
                                                var freq_100 = freq + (nextFreq - freq) * 5 / 6;

                                                var lowerBoundFreq = recFreq.From - 4;
                                                var upperBoundFreq = recFreq.To - 3;

                                                var recEndTime = rect.Time.To.Add(new TimeSpan(0, 0, 0, 0, 155));

                                                if (time >= rect.Time.From && time <= recEndTime && freq >= lowerBoundFreq && freq <= upperBoundFreq ||
                                                    nextTime >= rect.Time.From && nextTime <= recEndTime && nextFreq >= lowerBoundFreq && nextFreq <= upperBoundFreq ||
                                                    time_20 >= rect.Time.From && time_20 <= recEndTime && freq_20 >= lowerBoundFreq && freq_20 <= upperBoundFreq ||
                                                    time_40 >= rect.Time.From && time_40 <= recEndTime && freq_40 >= lowerBoundFreq && freq_40 <= upperBoundFreq ||
                                                    time_60 >= rect.Time.From && time_60 <= recEndTime && freq_60 >= lowerBoundFreq && freq_60 <= upperBoundFreq ||
                                                    time_80 >= rect.Time.From && time_80 <= recEndTime && freq_80 >= lowerBoundFreq && freq_80 <= upperBoundFreq ||
                                                    time_100 >= rect.Time.From && time_100 <= recEndTime && freq_100 >= lowerBoundFreq && freq_100 <= upperBoundFreq)
                                                {
                                                    // Every matching pair draws another red star at the
                                                    // same spot, shifted 10 pixels left like a direct
                                                    // hit.
                                                    isConnected = true;

													DrawBlocks(true, blockCenterX - 10, blockCenterY);
												}
											}
										}
									}
								}

							} 
							// A direct hit draws the red star whether or not isUserTurn is set.
							if (points != null && points.Any())
							{
								isConnected = true;
								DrawBlocks(true, blockCenterX - 10, blockCenterY);
							}
						}

						// Grey stars are drawn without the 10-pixel shift used for red ones.
						if (!isConnected)
						{
							DrawBlocks(false, blockCenterX, blockCenterY);
						}
					}
				}
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Loads the red or grey star PNG from the assembly resources on every call, decodes it,
		/// scales it to 160 by 160 and draws it onto the star layer with its top-left corner at (x,
		/// y). Nothing is drawn if the layer has no bitmap yet or the image fails to decode.
		/// </summary>
		public void DrawBlocks(bool isBlockHit, double x, double y)
		{
			var buffer = backBuffer;

			if (buffer.Bitmap == null)
				return;

			var assembly = GetType().GetTypeInfo().Assembly;

			var pictureName = isBlockHit ? "EvroTro.star_red_stroke.png" : "EvroTro.star_grey_stroke.png";

			Stream imageStream = assembly.GetManifestResourceStream(pictureName);

			SKBitmap bitmap;

			using (Stream stream = imageStream)
			{
				bitmap = SKBitmap.Decode(stream);
			}

			if (bitmap != null)
			{
				var newSize = new SKImageInfo(160, 160);

				var scaledBitmap = bitmap.Resize(newSize, SKFilterQuality.Medium);

				buffer.Canvas.DrawBitmap(scaledBitmap, new SKPoint((float)x, (float)y));
			}
		}
        
        /// <summary>
        /// Recounts hits from the current data and returns the count, which also stays in
        /// totalCount.
        /// </summary>
        public int HitBlocks(){
            
            CalcHitCount();
            
            return totalCount;

        }

        /// <summary>
        /// Counts the target blocks the user's pitch has touched, using the same tests as
        /// UpdateGuidingRectsBackBuffer with the interpolated check always on. Each block adds at
        /// most 1, and only blocks whose start is before Position are tested.
        /// </summary>
        private void CalcHitCount(){
            
            totalCount = 0;
                        
            var buffer = backBuffer;
            
            if (buffer.Bitmap == null)
                return;
            
            int width = buffer.Bitmap.Width;
            int height = buffer.Bitmap.Height - (int)outerPadding.VerticalThickness;

            double xScale = (double)width / GetPointPerSecond();
            var staffGap = height / 8;

            var start = Position.TotalSeconds - xScale * 5 / 6;
            var end = Position.TotalSeconds + xScale / 6;

            // The range starts at 0, so every block ending before the window's right edge is
            // scored, including ones already scrolled off. For example, with Position 10 s and
            // xScale 6 s the range is 0 to 11 s.
            var moduleRange = new Range<TimeSpan>(TimeSpan.FromSeconds(0), TimeSpan.FromSeconds(end));

            var rects = this.rects?.Cast<WaveRectangle>().Where(e => e.Time.To > moduleRange.From && e.Time.To < moduleRange.To).ToArray();

            var userPoints = UserPointsSource?.Where(e => e.Time >= moduleRange.From && e.Time <= moduleRange.To).ToArray();

            SKPaint centerDotPaint = new SKPaint
            {
                Style = SKPaintStyle.Stroke,
                Color = SKColors.DarkOrange,
                IsAntialias = true,
                StrokeWidth = 6
            };

            SKPaint hitLinePaint = new SKPaint
            {
                Style = SKPaintStyle.Fill,
                Color = SKColors.Cyan,
                IsAntialias = true,
            };

            var path = progressPath.Points;

            var userPointCount = UserPointsSource;

            if (rects != null)
            {
                foreach (var rect in rects)
                {
                    var rectStartTime = rect.Time.From;

                    if (rectStartTime < Position)
                    {
                        TimeSpan rectEndTime = rect.Time.To.Add(new TimeSpan(0, 0, 0, 0, 155));

                        Range<int> rectFreqRange = rect.Frequence;

                        var points = rectFreqRange.To <= 70 ? userPoints?.Where(e => e.Time >= rectStartTime && e.Time <= rectEndTime && e.Frequency > rectFreqRange.From + 2 && e.Frequency <= rectFreqRange.To - 2) : userPoints?.Where(e => e.Time >= rectStartTime && e.Time <= rectEndTime && e.Frequency >= rectFreqRange.From - 4 && e.Frequency <= rectFreqRange.To - 3);

                        bool isConnected = false;

                        if (points == null || !points.Any())
                        {
                            var timeList = userPoints?.Select(e => e.Time);
                            var freqList = userPoints?.Select(e => e.Frequency);
                            var recTime = rect.Time;
                            var recFreq = rect.Frequence;

                            for (int count = timeList?.Count() ?? 0, i = 0; i < count; i++)
                            {
                                // The break below stops at the first touching pair, so isConnected
                                // stays true; this reset only affects the pairs checked before it.
                                isConnected = false;

                                if (timeList.ElementAt(i) != timeList.Last())
                                {
                                    var time = timeList.ElementAt(i);
                                    var nextTime = timeList.ElementAt(i + 1);

                                    var freq = freqList.ElementAt(i);
                                    var nextFreq = freqList.ElementAt(i + 1);

                                    if (Math.Abs(nextFreq - freq) >= 1)
                                        if (freq != 0 && nextFreq != 0)
                                        {
                                            var time_20 = new TimeSpan(time.Ticks + (nextTime - time).Ticks / 6);
                                            var freq_20 = freq + (nextFreq - freq) / 6;

                                            var time_40 = new TimeSpan(time.Ticks + (nextTime - time).Ticks * 2 / 6);
                                            var freq_40 = freq + (nextFreq - freq) * 2 / 6;

                                            var time_60 = new TimeSpan(time.Ticks + (nextTime - time).Ticks * 3 / 6);
                                            var freq_60 = freq + (nextFreq - freq) * 3 / 6;

                                            var time_80 = new TimeSpan(time.Ticks + (nextTime - time).Ticks * 4 / 6);
                                            var freq_80 = freq + (nextFreq - freq) * 4 / 6;

                                            var time_100 = new TimeSpan(time.Ticks + (nextTime - time).Ticks * 5 / 6);
                                            var freq_100 = freq + (nextFreq - freq) * 5 / 6;

											var lowerBoundFreq = recFreq.From - 4;
											var upperBoundFreq = recFreq.To - 3;

                                            var recEndTime = rect.Time.To.Add(new TimeSpan(0, 0, 0, 0, 155));

                                            if (time >= rect.Time.From && time <= recEndTime && freq >= lowerBoundFreq && freq <= upperBoundFreq ||
                                                nextTime >= rect.Time.From && nextTime <= recEndTime && nextFreq >= lowerBoundFreq && nextFreq <= upperBoundFreq ||
                                                time_20 >= rect.Time.From && time_20 <= recEndTime && freq_20 >= lowerBoundFreq && freq_20 <= upperBoundFreq ||
                                                time_40 >= rect.Time.From && time_40 <= recEndTime && freq_40 >= lowerBoundFreq && freq_40 <= upperBoundFreq ||
                                                time_60 >= rect.Time.From && time_60 <= recEndTime && freq_60 >= lowerBoundFreq && freq_60 <= upperBoundFreq ||
                                                time_80 >= rect.Time.From && time_80 <= recEndTime && freq_80 >= lowerBoundFreq && freq_80 <= upperBoundFreq ||
                                                time_100 >= rect.Time.From && time_100 <= recEndTime && freq_100 >= lowerBoundFreq && freq_100 <= upperBoundFreq)
                                            {
                                                isConnected = true;
                                                break;
                                            }
                                        }
                                }
                            }
                        }

                        // A direct hit or an interpolated touch adds one; a block never adds both.
                        if (points != null && points.Any()) {
                            totalCount++;
                        } else if(isConnected) {
                            totalCount++;
                        }
                    }
                }
            }
        }

		// --- Block Shape Data Public
		public IEnumerable<WaveRectangle> GuidingRectangles
		{
			get => guidingRectsSource;
			// The setter stores the value and redraws the star layer with isUserTurn false; the
			// drawing itself reads rects built from the creator points.
			set
			{
				guidingRectsSource = value;

				UpdateGuidingRectsBackBuffer(false);
			}
		}

		public IEnumerable<WavePoint> PointsSource
		{
			get => pointsSource;
			set
			{
				pointsSource = value;
			}
		}

		public IEnumerable<WavePoint> UserPointsSource
		{
			get => userPointsSource;
			set
			{
				// Setting the user points redraws the user line layer; the playhead triangle and
				// stars update only on their own triggers.
				userPointsSource = value;

				UpdateUserPointsBackBuffer();
			}
		}

        /// <summary>
        /// Draws the user's pitch as a red polyline over the current window. A point outside
        /// 20..100 ends the current run, which is added as one open polygon before a new run
        /// begins, so gaps in pitch show as gaps in the line.
        /// </summary>
        public void UpdateUserPointsBackBuffer() 
		{
			var buffer = backBufferCreator;

			if (buffer.Bitmap == null)
				return;
			buffer.Canvas.Clear();

			// draw the user sound wave line.
			if (UserPointsSource != null)
			{
                int width = buffer.Bitmap.Width;
                int height = buffer.Bitmap.Height - (int)outerPadding.VerticalThickness;
                var xScale = (double)width / GetPointPerSecond();
                var start = Position.TotalSeconds - xScale * 5 / 6;
                var end = Position.TotalSeconds + xScale / 6;

                if (start < 0)
                {
                    start = 0;
                    end = xScale;
                }

                var moduleRange = new Range<TimeSpan>(TimeSpan.FromSeconds(start), TimeSpan.FromSeconds(end));

                WavePoint[] filteredPoints = UserPointsSource.Where(e => e.Time >= moduleRange.From && e.Time <= moduleRange.To).ToArray();

				if (filteredPoints.Length > 0)
				{
					var points = filteredPoints;
					trackPath = new SKPath();

					var path = new List<SKPoint>();

					foreach (var point in points)
					{
						if (point.Frequency >= frequencyRange.From && point.Frequency <= frequencyRange.To)
						{
							// Y maps frequency as in the playhead triangle, but the whole value,
							// top padding included, is multiplied by 1.5; for example, frequency
							// 60 with plot height H gives (48 + 0.5H) * 1.5.
							path.Add(new SKPoint
							{
                                X = (float)((point.Time.TotalSeconds - moduleRange.From.TotalSeconds) * GetPointPerSecond()),
								Y = (float)(outerPadding.Top + height * (1.0 - (point.Frequency - frequencyRange.From) / (double)(frequencyRange.To - frequencyRange.From)) * 1.5)
							});
						}
						else
						{
							// Closes the current run at an out-of-range point.
							trackPath.AddPoly(path.ToArray(), false);
							path.Clear();
						}
					}

					// Adds the final run, since no out-of-range point follows it.
					trackPath.AddPoly(path.ToArray(), false);

					buffer.Canvas.DrawPath(trackPath, pathPaint);
				}
			}
		}

		public IEnumerable<WavePoint> CreatorPointsSource
		{
			get => creatorPointsSource;
			set
			{
				creatorPointsSource = value;

				UpdateCreatorPointsBackBuffer();
			}
		}

		/// <summary>
		/// Clears its layer and turns the visible creator points into target blocks. Each usable
		/// point becomes a candidate rectangle 0.2 s wide and 10 frequency units tall around an
		/// adjusted centre, and only the middle candidate is kept. The result replaces rects,
		/// blocksDataList and existedBlock for the star drawing and hit counting, and progressPath
		/// is rebuilt alongside. With no visible points, all of these keep their old values.
		/// </summary>
		public void UpdateCreatorPointsBackBuffer() 
		{
            var buffer = backBufferPoint;

			if (buffer.Bitmap == null)
				return;
			buffer.Canvas.Clear();

			if (CreatorPointsSource != null)
			{
				// draw the creator sound wave line.
				int width = buffer.Bitmap.Width;
				int height = buffer.Bitmap.Height - (int)outerPadding.VerticalThickness;
                var xScale = (double)width / GetPointPerSecond();
				var start = Position.TotalSeconds - xScale * 5 / 6;
				var end = Position.TotalSeconds + xScale / 6;

				if (start < 0)
				{
					start = 0;
					end = xScale;
				}

				var moduleRange = new Range<TimeSpan>(TimeSpan.FromSeconds(start), TimeSpan.FromSeconds(end));

				WavePoint[] filteredPoints = CreatorPointsSource.Where(e => e.Time >= moduleRange.From && e.Time <= moduleRange.To).ToArray();

                // let creatorPoints to get a path ,similar like userPoints.
				if (filteredPoints.Length > 0)
				{
					var points = filteredPoints;
                    progressPath = new SKPath();

					var path = new List<SKPoint>();
					var correctPath = new List<WaveRectangle>();
					var blocksPoint = new List<SKPoint>();

					CreatorSoundWaveData data = new CreatorSoundWaveData();

					// graph the creator sound blocks

					float rectCenterX = 0;
					float rectCenterY = 0;

					// Cleared here so that blocksDataList and rects are rebuilt together below.
					blocksDataList.Clear();

					foreach (var point in points)
					{
						if (point.Frequency >= frequencyRange.From && point.Frequency <= frequencyRange.To)
						{
							if (point.Frequency > 0)
							{
								// Points at or before 0.1 s are skipped, so a block's start, 0.1 s
								// earlier, is never negative.
								if (point.Time.TotalSeconds > 0.1)
								{
									// The centre is shifted toward the middle of the range: 50
									// becomes 60, 58 becomes 63, 78 becomes 73 and 90 becomes 78,
									// while 61 to 74 stay as they are.
									var blockCenter = point.Frequency <= 56 ? point.Frequency + 10 :
										point.Frequency <= 60 ? point.Frequency + 5 :
										point.Frequency >= 82 ? point.Frequency - 12 :
										point.Frequency >= 75 ? point.Frequency - 5 :
										point.Frequency;

									// Each block spans 0.1 s either side of the point and 5 units
									// either side of the centre; for example, a point at 2.0 s and
									// 50 gives 1.9 to 2.1 s and 55 to 65.
									var rangeInfo = new WaveRectangle
									{
										Time = new Range<TimeSpan> { From = TimeSpan.FromSeconds(point.Time.TotalSeconds - 0.1), To = TimeSpan.FromSeconds(point.Time.TotalSeconds + 0.1) },
										Frequence = new Range<int> { From = blockCenter - 5, To = blockCenter + 5 }
									};

									correctPath.Add(rangeInfo);

									rectCenterX = (float)((point.Time.TotalSeconds - moduleRange.From.TotalSeconds) * GetPointPerSecond());
									rectCenterY = (float)(outerPadding.Top + height * (1.0 - (blockCenter - frequencyRange.From) / (double)(frequencyRange.To - frequencyRange.From)) * 1.5);

									blocksPoint.Add(new SKPoint() { X = rectCenterX, Y = rectCenterY });
								}
							}

							// In-range points that are not usable reuse the last computed centre
							// (0,0 before the first one), so progressPath follows block centres,
							// not the raw pitch.
							path.Add(new SKPoint
							{
								X = rectCenterX,
								Y = rectCenterY
							});
						}
						else
						{
							progressPath.AddPoly(path.ToArray(), false);
							path.Clear();
						}
					}

					// make creator block point in this area.
					int count = correctPath.Count / 2;

					// Only the middle candidate is kept: with 7 candidates that is index 3, with 1
					// it is index 0. With none, the list stays empty and existedBlock becomes 0.
					List<int> chunkPointList = new List<int>();
					if (correctPath.Count > 0)
						chunkPointList.Add(count);

					List<WaveRectangle> selectedblocks = new List<WaveRectangle>();
					existedBlock = chunkPointList.Count;

					for (int i = 0; i < chunkPointList.Count; i++)
					{
						var realPoint = chunkPointList[i];

						selectedblocks.Add(correctPath[realPoint]);

						// blocksPoint grows in step with correctPath, so the same index gives the
						// block's screen centre.
						blocksDataList.Add(new CreatorSoundWaveData { TargetRanges = correctPath[realPoint], BlocksPoint = blocksPoint[realPoint] });
					}

					rects = selectedblocks.ToArray();

					progressPath.AddPoly(path.ToArray(), false);

				}
			}
		}

		/// <summary>
		/// Repaint loop: each pass requests a redraw and yields back to the caller's context, so
		/// painting runs about as often as the UI can schedule it. As an async void method it
		/// returns to its caller at the first await, and the loop ends on the pass after Stop
		/// clears isRunning.
		/// </summary>
		public async void Start()
		{
			isRunning = true;
			while (isRunning)
			{
				InvalidateSurface();
				await Task.Yield();               
			}
		}

		/// <summary>
		/// Only clears the flag; a paint that is already requested still happens.
		/// </summary>
		public void Stop() {

			ReplaceIsRunning(false);

        }

		public bool DrawTrack 
		{
			get => drawTrack;
			set
			{
				// Changing the flag redraws the playhead layer at once, showing or clearing the
				// playhead.
				drawTrack = value;
				
				UpdatePositionBackBuffer();
			}
		}

		/// <summary>
		/// Setting the flag redraws the static line layer.
		/// </summary>
		public bool InitialiseTrackLine
		{
			get => initTrackLine;
			set
			{
				initTrackLine = value;

				updateTrackLine();
			}
		}

		/// <summary>
		/// Draws a red vertical line at x = 20, from 176 on wide screens or 117 otherwise down to
		/// 800, when InitialiseTrackLine is on. Otherwise it draws with the transparent paint,
		/// leaving the layer blank after the clear.
		/// </summary>
		public void updateTrackLine()
		{

			var buffer = trackLineBackBuffer;

            float staticPoint;

            if (isHFD) staticPoint = 176;
            else staticPoint = 117;

            if (buffer.Bitmap == null)
                return;

			buffer.Canvas.Clear();

			if (InitialiseTrackLine)
			{
                buffer.Canvas.DrawLine(20, staticPoint, 20, 800, playHeadPaint);
				return;
			}

            buffer.Canvas.DrawLine(20, staticPoint, 20, 800, trackLineEnablePaint);
		}

		/// <summary>
		/// Returns the block count from the last creator pass, for use beside HitBlocks.
		/// </summary>
		public int TotalBlock() {

			return existedBlock;
		}

		public bool IsRunning => isRunning;

		void ReplaceIsRunning(bool value) => isRunning = value;

		/// <summary>
		/// Plain storage; new words show on the next paint, since subtitles are drawn every frame.
		/// </summary>
		public PackageWordSubtitle[] Subtitles
		{
			get => subtitles;
			set => subtitles = value;
		}
	}
}
