namespace Sytato.SearchEngine
{
	using System;
	using Sytato.Utility;

	/// <summary>
	/// Decodes the posting list of a single term within a document.
	/// Postings are grouped into quanta of 64 and blocks of 65536. For lists of at least 32 postings,
	/// skip towers are interleaved with the postings at each quantum so that the reader can jump ahead.
	/// A final block with fewer than 65536 postings is a defective block.
	///
	/// Terms:
	///		Hit - an occurrence of a term in a document.  A hit occurs at an offset within the document, and has a length.
	///		Subhit - optional second-level information (offset, length, word offset, word length) for a hit.
	/// </summary>
	internal struct SkipListPostingReaderImpl
	{
		/// <summary>
		/// Index of the next posting to be read.
		/// </summary>
		private Int32 m_postingIndex;

		/// <summary>
		/// Number of postings in the current list.
		/// </summary>
		private Int32 m_postingCount;

		/// <summary>
		/// True if word lengths are stored for this document.
		/// </summary>
		private bool m_documentHasWordLengths;

		/// <summary>
		/// True if subhit information is stored for this document.
		/// </summary>
		private bool m_documentHasSubInfo;

		/// <summary>
		/// True if subhit word lengths are stored for this document.
		/// </summary>
		private bool m_documentHasSubWordLengths;

		/// <summary>
		/// True if all hits share the common length.
		/// </summary>
		private bool m_hasCommonLength;

		/// <summary>
		/// The common hit length.
		/// </summary>
		private Int32 m_commonTermLength;

		/// <summary>
		/// Median gap between offsets, used for decoding offsets.
		/// </summary>
		private Int32 m_medianOffsetGap;

		/// <summary>
		/// The reader the postings are decoded from.
		/// </summary>
		private IBitReader m_bitReader;

		/// <summary>
		/// One-based offsets.
		/// </summary>
		private Int32 m_lastWordOffset;

		/// <summary>
		/// Number of postings left in the current subinfo run.
		/// </summary>
		private Int32 m_subInfoRunPostingCount;

		/// <summary>
		/// Type of the current subinfo run.
		/// </summary>
		private SubInfoRunType m_currentSubInfoRunType;

		/// <summary>
		/// True if the list has skip towers.
		/// </summary>
		private bool m_hasSkipList;

		/// <summary>
		/// True if the current block has fewer than 2^16 postings.
		/// </summary>
		private bool m_isBlockDefective;

		/// <summary>
		/// Average number of bits for each quantum.
		/// Each quantum is 64 hits (fewer in the tail end).
		/// Skip towers run adjacent to each other,
		/// and the quantum is the unit from which the skip towers are composed.
		/// </summary>
		private Int32 m_averageQuantumLength;

		/// <summary>
		/// Average bits storage between each pointer of a skip tower.
		/// </summary>
		private Int32 m_averageTowerEntryLength;

		/// <summary>
		/// Number of hits in the last block.
		/// </summary>
		private Int32 m_lastBlockLength;

		/// <summary>
		/// Number of quanta in the last block.
		/// </summary>
		private Int32 m_lastBlockTowerCount;

		/// <summary>
		/// The probability that a position in the document holds this term.
		/// </summary>
		private Double m_termAppearanceProbability;

		/// <summary>
		/// The current skip tower, one entry per level.
		/// </summary>
		private PostingSkipData[] m_skipTower;

		/// <summary>
		/// The maximum tower height for this segment.
		/// </summary>
		private Int32 m_maximumLevel;

		/// <summary>
		/// Number of extra tower levels in the current block.
		/// </summary>
		private Int32 m_extraTowerCount;

		/// <summary>
		/// Read next block header.
		/// Read the fields for the current term, or throw an exception if there is a read failure.
		/// </summary>
		public void ReadNextHeader(IBitReader reader, Int32 minimumDocumentOffset, Int32 maximumDocumentOffset)
		{
			SearchInvariant.Assert(reader != null, "Invalid reader.");
			this.m_bitReader = reader;
			// A posting list always has at least one posting, so the count is read before any flag
			// bits.
			this.m_postingCount = BitUtility.ReadGamma(this.m_bitReader);

			// Start at the beginning of the list.
			this.m_postingIndex = 0;

			// Inclusive range: offsets 10 through 19 give a length of 10; checked so a reversed or
			// huge range fails rather than wraps.
			Int32 documentLength = checked((maximumDocumentOffset - minimumDocumentOffset) + 1);

			// If there are enough postings we can cache postings in towers to speed up navigation.
			this.m_hasSkipList = this.m_postingCount >= 32;

			// Figure out the size of the last block for this posting list.
			this.m_lastBlockLength = this.m_postingCount % 0x10000;
			// With 70000 postings the last block holds 4464 postings, 69 full quanta; the trailing
			// 48 postings form no full quantum.
			this.m_lastBlockTowerCount = this.m_lastBlockLength / 64;

			// Capped at 1 so later square roots of (1 - p) never see a negative value when
			// postings outnumber positions.
			this.m_termAppearanceProbability = Math.Min((Double)this.m_postingCount / (Double)documentLength, 1.0);
			this.m_documentHasWordLengths = (this.m_bitReader.ReadBit() != 0);
			this.m_documentHasSubInfo = (this.m_bitReader.ReadBit() != 0);

			if (this.m_documentHasSubInfo)
			{
				// This flag is present in the stream only when subinfo is stored, so the read must
				// stay inside this branch.
				this.m_documentHasSubWordLengths = (this.m_bitReader.ReadBit() != 0);
			}
			else
			{
				this.m_documentHasSubWordLengths = false;
			}

			this.m_subInfoRunPostingCount = 0;
			this.m_currentSubInfoRunType = SubInfoRunType.NoSubInfo;

			// Get the default values for hit length and stretch.
			this.m_hasCommonLength = ((this.m_postingCount == 1) || (this.m_bitReader.ReadBit() != 0));
			// The common length is always read, even when the common-length bit says lengths are
			// stored per hit, because per-hit lengths are decoded relative to it.
			this.m_commonTermLength = PostingUtility.DecodeLength(BitUtility.ReadRice(this.m_bitReader, 1));

			// Initialize everything else.
			Int32 medianOffsetGapDenominator = BitUtility.ReadGamma(this.m_bitReader);
			// The denominator is a gamma code and so at least 1; the floor of 1 keeps the Golomb
			// parameter positive for short documents.
			this.m_medianOffsetGap = Math.Max(1, documentLength / medianOffsetGapDenominator);

			// Start parsing posting information.
			this.Offset = minimumDocumentOffset;
			// Zero means no word offset, so word offsets are one-based and start from the null
			// value.
			this.WordOffset = 0;
			this.m_lastWordOffset = 0;

			if (!this.m_documentHasSubInfo)
			{
				// These stay zero for every hit of a document without subinfo, because ReadNext
				// never writes them then.
				this.SubOffset = 0;
				this.SubLength = 0;
				this.SubWordOffset = 0;
				this.SubWordLength = 0;
			}

			if (this.m_hasSkipList)
			{
				// The first tower sits before the first posting and must be consumed before
				// ReadNext decodes anything.
				this.ReadNextSkipTower();
			}
		}

		/// <summary>
		/// Navigate the towers to find a posting near you.
		/// This is used as an optimization for searches.
		/// </summary>
		public void SkipToPosting(Int32 minimumOffset)
		{
			// When skip towers are being validated, skipping is disabled so every tower is checked
			// against the postings it covers.
			if (this.m_hasSkipList && !this.ValidateSkipLists)
			{
				while (this.m_postingIndex < this.m_postingCount)
				{
					Boolean success = false;
					// In a full block the search starts at the top level, 10; in a defective block
					// the usable height depends on how many quanta remain.
					Int32 level = this.m_isBlockDefective
						? checked(SkipListUtility.MostSignificantBit(this.m_lastBlockTowerCount ^ ((this.m_postingIndex / 64) % 1024)) + this.m_extraTowerCount)
						: 10;

					// Levels are tried from highest to lowest so the longest jump that stays
					// before the target is taken.
					while (level >= 0)
					{
						PostingSkipData towerData = this.m_skipTower[level];

						// Invalid block data.
						if (towerData.PreviousOffset == 0)
						{
							// An entry of zero is what Array.Clear leaves behind, so reaching one
							// means the tower was never filled for this level.
							throw new CorruptIndexException("Invalid offset.");
						}

						// Only jump if the target offset is earlier than what you are looking for.
						if (towerData.PreviousOffset < minimumOffset)
						{
							// Never jump backwards.
							if (towerData.PreviousOffset < this.Offset)
							{
								// Lower levels point even earlier, so once one entry falls behind
								// the current offset no lower level can help.
								break;
							}

							// Likewise, never jump to an earlier posting index.
							if (towerData.PostingIndex <= this.m_postingIndex)
							{
								throw new CorruptIndexException("Invalid posting index.");
							}

							// The entry holds the state just before its target posting, so
							// restoring bit position, offset and word offset together lets
							// ReadNext resume as if it had decoded every skipped posting.
							this.m_bitReader.BitPosition = towerData.BitPosition;
							this.Offset = towerData.PreviousOffset;
							this.m_lastWordOffset = towerData.PreviousWordOffset;

							this.m_postingIndex = Math.Min(towerData.PostingIndex, this.m_postingCount);
							// Skip targets lie on quantum boundaries, where ReadNext starts a new
							// subinfo run anyway; a stale count would misread the run header.
							this.m_subInfoRunPostingCount = 0;

							if (this.m_postingIndex < this.m_postingCount)
							{
								// Each jump lands on a quantum start, whose tower comes next in
								// the stream and must be read before the postings.
								this.ReadNextSkipTower();
							}

							success = true;
							break;
						}

						--level;
					}

					if (!success)
					{
						// No level jumps forward, so the caller must decode linearly from here.
						return;
					}
				}
			}
		}

		/// <summary>
		/// Decode the next posting from the bitstream.
		/// Returns false if there are no more postings.
		/// </summary>
		public Boolean ReadNext()
		{
			// See if we've gone off the end of the list.
			if (this.m_postingIndex == this.m_postingCount)
			{
				return false;
			}

			// Decode the subinfo information.
			if (this.m_documentHasSubInfo)
			{
				// Subinfo runs are restarted at every quantum start so a skip tower jump always
				// lands on a run header.
				Boolean isNewGroupOf64 = (this.m_postingIndex % 64) == 0;
				if ((this.m_subInfoRunPostingCount == 0) || isNewGroupOf64)
				{
					// Handle the tail end of the list by setting up the end run.
					if (this.m_postingIndex == (this.m_postingCount - 1))
					{
						// A single-posting run for the final posting; its type is either read or
						// implied, with no length coded.
						this.m_subInfoRunPostingCount = 1;

						// If this is the only posting in the list, it has subinfo;
						// otherwise read a bit at a group boundary, or alternate the run type.
						this.m_currentSubInfoRunType = (this.m_postingCount != 1)
							? (isNewGroupOf64
									? (this.m_bitReader.ReadBit() != 0)
										? SubInfoRunType.HasSubInfo
										: SubInfoRunType.NoSubInfo
								: (this.m_currentSubInfoRunType == SubInfoRunType.HasSubInfo)
									? SubInfoRunType.NoSubInfo
									: SubInfoRunType.HasSubInfo)
							: SubInfoRunType.HasSubInfo;
					}
						// Build a new run, either relying on the type of the previous run or on the previous group of 64.
					else
					{
						// A zero bit at a quantum start marks a run spanning the whole quantum,
						// which saves coding its length.
						if (isNewGroupOf64 && (this.m_bitReader.ReadBit() == 0))
						{
							this.m_subInfoRunPostingCount = 64;

							// A run covering the whole group of 64; the next bit gives its type.
							this.m_currentSubInfoRunType = (this.m_bitReader.ReadBit() != 0)
								? SubInfoRunType.HasSubInfo
								: SubInfoRunType.NoSubInfo;
						}
						else
						{
							// Gamma codes are at least 1, so a run is never empty.
							this.m_subInfoRunPostingCount = BitUtility.ReadGamma(this.m_bitReader);
							if (isNewGroupOf64)
							{
								// At a group boundary the run type is encoded along with the run length.
								if (this.m_subInfoRunPostingCount == 1)
								{
									this.m_currentSubInfoRunType = SubInfoRunType.HasSubInfo;
									// Value 1 is taken by the type marker, so the real length
									// follows as a second gamma code.
									this.m_subInfoRunPostingCount = BitUtility.ReadGamma(this.m_bitReader);
								}
								else
								{
									this.m_currentSubInfoRunType = SubInfoRunType.NoSubInfo;

									// Translate N--> N-1 to account for the SubInfoType portion of the bit stream not being read.
									this.m_subInfoRunPostingCount = checked(this.m_subInfoRunPostingCount - 1);
								}
							}
							else
							{
								// Otherwise, runs alternate type, so we don't need to read anything to figure out its type.
								this.m_currentSubInfoRunType = (this.m_currentSubInfoRunType == SubInfoRunType.HasSubInfo)
									? SubInfoRunType.NoSubInfo
									: SubInfoRunType.HasSubInfo;
							}
						}
					}
				}
			}

			{ // Get the offset and length information for the current hit.
				// Offsets are stored as gaps from the previous offset.
				Int32 offsetPostDecrement = BitUtility.ReadSkewedGolomb(this.m_bitReader, this.m_medianOffsetGap);

				// Back-translate 1-N --> 0-(N-1).
				Int32 offsetDistance = checked(offsetPostDecrement - 1);
				// The gap code is one-based, so a code of 1 gives a gap of 0 and two hits can
				// share an offset.
				Int32 offset = checked(this.Offset + offsetDistance);
				this.Offset = offset;

				// We only need to decode the hit length if it's not the common length.
				this.Length = this.m_hasCommonLength
					? this.m_commonTermLength
					: PostingUtility.DecodeLength(BitUtility.ReadGamma(this.m_bitReader), this.m_commonTermLength);
			}

			{ // Get the wordOffset and wordLength.
				// wordOffsetDistancePreDecrement uses zero as the nullWordOffset.
				Int32 wordOffsetDistancePreDecrement = BitUtility.ReadDelta(this.m_bitReader);
				// After the decrement, 0 means the hit has no word offset; any other value d
				// advances the last word offset by d - 1.
				Int32 wordOffsetDistance = checked(wordOffsetDistancePreDecrement - 1);
				if (wordOffsetDistance != 0)
				{
					// m_lastWordOffset only moves on hits that have a word offset, so null hits do
					// not break the chain of gaps.
					Int32 wordOffset = checked(this.m_lastWordOffset + (wordOffsetDistance - 1));
					this.m_lastWordOffset = wordOffset;
					this.WordOffset = wordOffset;
				}
				else
				{
					this.WordOffset = 0;
				}

				// Hits without a word offset carry no word length in the stream; with word offsets
				// but no stored lengths, each hit is one word.
				this.WordLength = (this.WordOffset > 0)
					? (this.m_documentHasWordLengths)
						? BitUtility.ReadUnary(this.m_bitReader)
						: 1
					: 0;

				// A Rice code of 1 decodes to subterm ID 0.
				this.SubTermId = checked(BitUtility.ReadRice(this.m_bitReader, 2) - 1);

				// Read in the field code: 0 if there is no field, 1, or one plus a gamma-coded value.
				Boolean readBit = (m_bitReader.ReadBit() != 0);
				if (readBit)
				{
					readBit = (m_bitReader.ReadBit() != 0);
					// Field 1 costs two bits; any higher field code is 1 plus a gamma code, so 2
					// or more.
					this.Field = (!readBit) ? 1 : checked(1 + BitUtility.ReadGamma(this.m_bitReader));
				}
				else
				{
					this.Field = 0;
				}
			}

			{ // Get the sub offset and length information for subhits.
				if (this.m_documentHasSubInfo)
				{
					if (this.m_currentSubInfoRunType == SubInfoRunType.HasSubInfo)
					{
						Int32 subOffsetDistancePreDecrement = BitUtility.ReadDelta(this.m_bitReader);
						Int32 subOffsetDistance = checked(subOffsetDistancePreDecrement - 1);
						// The Delta code is one-based, so a code of 1 gives a sub offset of 0.
						this.SubOffset = subOffsetDistance;

						Int32 subLengthDiffPreDecrement = BitUtility.ReadRice(this.m_bitReader, 1);
						this.SubLength = PostingUtility.DecodeLength(subLengthDiffPreDecrement);

						// Back-translate 1-N --> 0-(N-1).
						Int32 subWordOffsetDistancePreDecrement = BitUtility.ReadDelta(this.m_bitReader);
						Int32 subWordOffsetDistance = checked(subWordOffsetDistancePreDecrement - 1);

						this.SubWordOffset = subWordOffsetDistance;
						// Like word lengths, a subhit word length is present only when there is a
						// sub word offset, and defaults to 1 if lengths are not stored.
						this.SubWordLength = (subWordOffsetDistance > 0) && this.m_documentHasSubWordLengths
							? BitUtility.ReadUnary(this.m_bitReader)
							: (subWordOffsetDistance > 0) ? 1 : 0;
					}
					else
					{
						// There wasn't any subinfo.
						this.SubOffset = 0;
						this.SubLength = 0;
						this.SubWordOffset = 0;
						this.SubWordLength = 0;
					}
				}
			}

			// Register the hit as decoded, and initialize storage for the next round.
			if (this.m_documentHasSubInfo)
			{
				// Decremented per posting so that a count of zero forces a new run header on the
				// next read.
				--this.m_subInfoRunPostingCount;
			}

			this.m_postingIndex++;

			// Decode skip tower information at an appropriate point.
			if (this.m_hasSkipList && ((this.m_postingIndex % 64) == 0) && (this.m_postingIndex < this.m_postingCount))
			{
				this.ReadNextSkipTower();
			}

			return true;
		}

		/// <summary>
		/// Decode the header of the next block of up to 65536 postings.
		/// Reads the average quantum and tower entry lengths and clears the skip tower.
		/// A block with fewer than 65536 postings is a defective block.
		/// </summary>
		private void ReadBlockHeader()
		{
			// Figure out how long the block should be.
			Int32 blockLength = Math.Min(checked(this.m_postingCount - this.m_postingIndex), 65536);
			this.m_isBlockDefective = (blockLength != 65536);

			// This is the maximum number of bits possible if it is a complete block.  Otherwise this number is the log base 2 of the number of quanta.
			this.m_maximumLevel = this.m_isBlockDefective ? SkipListUtility.MostSignificantBit(this.m_lastBlockTowerCount) : 10;
			this.m_extraTowerCount = 0;

			// Decode the bits per quantum and per tower entry.
			this.m_averageQuantumLength = checked(1750 - SkipListUtility.DecodePositiveInteger(BitUtility.ReadGolomb(this.m_bitReader, 700)));

			if (this.m_bitReader.ReadBit() == 0)
			{
				// A zero flag means tower entries contribute no estimated bits between quanta.
				this.m_averageTowerEntryLength = 0;
			}
			else
			{
				this.m_averageTowerEntryLength = checked(44 - SkipListUtility.DecodePositiveInteger(BitUtility.ReadGolomb(this.m_bitReader, 16)));
			}

			// Clear the tower.
			if (this.m_skipTower == null)
			{
				// Eleven entries cover levels 0 through 10 of a full block.
				this.m_skipTower = new PostingSkipData[11];
			}
			else
			{
				// Clearing makes every entry's offset zero, which SkipToPosting treats as corrupt
				// if it is ever used.
				Array.Clear(this.m_skipTower, 0, this.m_skipTower.Length);
			}
		}

		/// <summary>
		/// Read the skip tower at the start of the current quantum.
		/// This function is called only if the list has skip towers.
		/// </summary>
		private void ReadNextSkipTower()
		{
			// Read in block headers as needed.
			if ((this.m_postingIndex % 0x10000) == 0)
			{
				this.ReadBlockHeader();
			}

			// Verify that the previously decoded hit agrees with the current tower.
			if (this.ValidateSkipLists && ((this.m_postingIndex % 0x10000) > 0))
			{
				// This should be exactly the same as the decoded posting header.
				if ((this.m_skipTower[0].PostingIndex != this.m_postingIndex) ||
					(this.m_skipTower[0].BitPosition != this.m_bitReader.BitPosition) ||
					(this.m_skipTower[0].PreviousOffset != this.Offset) ||
					(this.m_skipTower[0].PreviousWordOffset != this.m_lastWordOffset))
				{
					throw new CorruptIndexException("Corrupt skip tower.");
				}
			}

			// Divide by hit count per quantum to get at quanta id.
			Int32 quantumId = (this.m_postingIndex % 0x10000) / 64;

			// The tower height depends on the trailing zero bits of the quantum id,
			// and in a defective block also on the number of remaining quanta.
			Int32 quantumTowerHeight = SkipListUtility.LeastSignificantBit(quantumId);
			// Towers in a defective block cannot reach past the remaining quanta: with 5 quanta
			// left the height is capped by the most significant bit of 5.
			Int32 quantumNestingLevel = this.m_isBlockDefective ? SkipListUtility.MostSignificantBit(this.m_lastBlockTowerCount - quantumId) : Int32.MaxValue;
			// Quantum 12 (binary 1100) gets height min(10, 2) + 1 = 3 in a full block.
			Int32 towerHeight = Math.Min(Math.Min(10, quantumTowerHeight), quantumNestingLevel) + 1;

			// True when the height was capped by the level limit or by the remaining quanta rather
			// than by the trailing zeros of the quantum id.
			Boolean isExtraQuantumLimitHit = towerHeight <= quantumTowerHeight;
			Boolean isFirstQuantumInDefectiveBlock = false;

			if (!isExtraQuantumLimitHit)
			{
				// The height is limited by the quantum id itself.
				--towerHeight;
			}
			else if (this.m_isBlockDefective && (quantumId == 0) && ((this.m_postingCount % 64) != 0))
			{
				// We have a first-quantum case on a defective block.
				// These are encoded with an extra tower level.
				++towerHeight;
				++this.m_maximumLevel;
				isFirstQuantumInDefectiveBlock = true;
				this.m_extraTowerCount = 1;
			}

			// One extra level above m_maximumLevel is allowed for the first-quantum case.
			if (towerHeight > (this.m_maximumLevel + 1))
			{
				throw new CorruptIndexException("towerHeight > m_maximumLevel + 1");
			}

			if (towerHeight < this.m_maximumLevel)
			{
				// Carry the next higher entry down so no left-over entry remains at this level.
				this.m_skipTower[towerHeight] = this.m_skipTower[checked(towerHeight + 1)];
			}

			// Work backwards through the tower levels for the given quantum.
			Int32 previousOffsetDistanceEncoded = 0;
			Int64 nextBitPosition = 0;
			Int32 previousWordOffsetDistanceEncoded = 0;

			Boolean firstTower = true;
			for (Int32 ii = towerHeight - 1; ii >= 0; --ii)
			{
				// Get the information concerning the tower level and span.
				Int32 sizeOfTowerEntryInQuanta = isFirstQuantumInDefectiveBlock
					? this.m_lastBlockTowerCount + 1
					: 1 << ii;

				// Get the hit count of the tower entry.
				Int32 sizeOfTowerEntryInHits = checked(sizeOfTowerEntryInQuanta * 64);

				// The spread of the offset distance over n hits grows with the square root of n,
				// scaled by 1/p.
				Double normalizedInverseProb = Math.Sqrt(sizeOfTowerEntryInHits * (1.0 - this.m_termAppearanceProbability)) / this.m_termAppearanceProbability;
				// Rounded to nearest and floored at 1 so the Golomb parameter is always valid.
				Int32 mostLikelyOffsetGapPreDecrement = Math.Max(checked((Int32)((2.212 * normalizedInverseProb) + 0.5)), 1);

				// Decode the offset distance of the entry.
				Int32 offsetDistanceCodePointNextDecode;
				if (firstTower)
				{
					// The level above predicts this one only when it covers exactly twice as many
					// hits from here; otherwise the distance is estimated as hits divided by
					// probability.
					if ((ii == this.m_maximumLevel) || (this.m_skipTower[checked(ii + 1)].PostingIndex != checked(this.m_postingIndex + (sizeOfTowerEntryInHits * 2))))
					{
						// With 64 hits and p = 0.01 the estimate is 6400 positions.
						offsetDistanceCodePointNextDecode = checked((Int32)(sizeOfTowerEntryInHits / this.m_termAppearanceProbability));
					}
					else
					{
						// The level above spans twice the hits, so half its offset distance is the
						// prediction.
						offsetDistanceCodePointNextDecode = checked(this.m_skipTower[checked(ii + 1)].PreviousOffset - this.Offset) / 2;
					}
				}
				else
				{
					offsetDistanceCodePointNextDecode = previousOffsetDistanceEncoded / 2;
				}

				Int32 offsetDifferenceCode = BitUtility.ReadGolomb(this.m_bitReader, mostLikelyOffsetGapPreDecrement);
				Int32 lastOffsetDiff = SkipListUtility.DecodePositiveInteger(offsetDifferenceCode);
				previousOffsetDistanceEncoded = checked(offsetDistanceCodePointNextDecode - lastOffsetDiff);

				// Estimate the bit position, then apply the decoded correction.
				if (firstTower)
				{
					// Estimated bits to the target: its quanta at the average quantum size plus
					// the towers in between.
					nextBitPosition = checked(((sizeOfTowerEntryInQuanta - ii - 1) * this.m_averageTowerEntryLength) + (sizeOfTowerEntryInQuanta * this.m_averageQuantumLength));
				}
				else
				{
					// Each lower level spans half the quanta of the level above, so its bit
					// estimate is halved after removing this level's tower cost.
					nextBitPosition = checked(nextBitPosition - (ii * this.m_averageTowerEntryLength)) / 2;
				}

				Int32 quantumBitCode = BitUtility.ReadDelta(this.m_bitReader);
				Int32 quantumBitCount = SkipListUtility.DecodePositiveInteger(quantumBitCode);
				nextBitPosition = checked(nextBitPosition - quantumBitCount);

				// Decode the word offset now.
				Int32 wordOffsetDistanceCodePointNextDecode;
				if (firstTower)
				{
					// Estimate the word offset distance from the offset distance.
					wordOffsetDistanceCodePointNextDecode = checked((Int32)(previousOffsetDistanceEncoded / 5.5f));
				}
				else
				{
					// Each lower level spans half of the level above.
					wordOffsetDistanceCodePointNextDecode = previousWordOffsetDistanceEncoded / 2;
				}

				Int32 wordOffsetDistanceCodePreDecrement = BitUtility.ReadDelta(this.m_bitReader);
				Int32 wordOffsetDistanceCode = SkipListUtility.DecodePositiveInteger(wordOffsetDistanceCodePreDecrement);
				previousWordOffsetDistanceEncoded = checked(wordOffsetDistanceCodePointNextDecode - wordOffsetDistanceCode);

				// The word offset distance can never be negative.
				if (previousWordOffsetDistanceEncoded < 0)
				{
					throw new CorruptIndexException("wordOffsetDelta < 0");
				}

				this.m_skipTower[ii] = new PostingSkipData(
					nextBitPosition,
					isFirstQuantumInDefectiveBlock ? this.m_postingCount : checked(this.m_postingIndex + sizeOfTowerEntryInHits),
					checked(this.Offset + previousOffsetDistanceEncoded),
					checked(this.m_lastWordOffset + previousWordOffsetDistanceEncoded));

				firstTower = false;
				isFirstQuantumInDefectiveBlock = false;
			}

			// Build skip information relative to this bit position.
			Int64 currentOffset = this.m_bitReader.BitPosition;
			for (Int32 ii = 0; ii < towerHeight; ++ii)
			{
				this.m_skipTower[ii] = this.m_skipTower[ii].AddBitPosition(currentOffset);
			}

			// Sanity check of extra tower height.
			if ((this.m_extraTowerCount > 0) && (towerHeight < this.m_maximumLevel))
			{
				// After an extra-level tower, a lower entry may point past the end or before the
				// entry below; the top entry replaces it.
				if (((towerHeight == 0) && ((this.m_postingCount - this.m_postingIndex) < 64)) || 
					((towerHeight > 0) && (this.m_skipTower[towerHeight].PostingIndex < this.m_skipTower[towerHeight - 1].PostingIndex)))
				{
					this.m_skipTower[towerHeight] = this.m_skipTower[this.m_maximumLevel];
				}
			}
		}

		/// <summary>
		/// Field code of the current posting; zero if there is none.
		/// </summary>
		public Int32 Field;

		/// <summary>
		/// True if skip towers are checked against the decoded postings instead of being used for skipping.
		/// </summary>
		public Boolean ValidateSkipLists;

		/// <summary>
		/// Gets whether all postings in the list have been read.
		/// </summary>
		public Boolean HasReadAllHits
		{
			// Also true at the end after a skip, since SkipToPosting caps the posting index at the
			// count.
			get { return this.m_postingIndex == this.m_postingCount; }
		}

		/// <summary>
		/// Offset of the current hit.
		/// </summary>
		public Int32 Offset;

		/// <summary>
		/// Length of the hit.
		/// </summary>
		public Int32 Length;

		/// <summary>
		/// Word offset of the current hit; zero if there is none.
		/// </summary>
		public Int32 WordOffset;

		/// <summary>
		/// Word length of the current hit.
		/// </summary>
		public Int32 WordLength;

		/// <summary>
		/// Offset of the subhit.
		/// </summary>
		public Int32 SubOffset;

		/// <summary>
		/// Length of subhit.
		/// </summary>
		public Int32 SubLength;

		/// <summary>
		/// Offset for words of subhit.
		/// </summary>
		public Int32 SubWordOffset;

		/// <summary>
		/// Length for words of subhit.
		/// </summary>
		public Int32 SubWordLength;

		/// <summary>
		/// Term ID for the subhit.
		/// </summary>
		public Int32 SubTermId;

		/// <summary>
		/// A skip tower entry.
		/// </summary>
		private struct PostingSkipData
		{
			/// <summary>
			/// Bit position of the postings this entry points to.
			/// </summary>
			private readonly Int64 bitPosition;

			/// <summary>
			/// The posting index.
			/// </summary>
			private readonly Int32 postingIndex;

			/// <summary>
			/// The previous offset.
			/// </summary>
			private readonly Int32 previousOffset;

			/// <summary>
			/// The previous word offset.
			/// </summary>
			private readonly Int32 previousWordOffset;

			/// <summary>
			/// Construct from scalar values.
			/// </summary>
			/// <param name="bitPosition">Bit position in the stream.</param>
			/// <param name="postingIndex">Posting index.</param>
			/// <param name="previousOffset">Previous offset.</param>
			/// <param name="previousWordOffset">Previous word offset.</param>
			public PostingSkipData(Int64 bitPosition, Int32 postingIndex, Int32 previousOffset, Int32 previousWordOffset)
			{
				this.bitPosition = bitPosition;
				this.postingIndex = postingIndex;
				this.previousOffset = previousOffset;
				this.previousWordOffset = previousWordOffset;
			}

			/// <summary>
			/// Add a stream offset to the current bit position.
			/// Return a new object.
			/// </summary>
			/// <param name="bitPosition">Bit position in stream.</param>
			/// <returns>A data structure with an added bit position.</returns>
			public PostingSkipData AddBitPosition(Int64 bitPosition)
			{
				// Checked because bit positions are 64-bit sums of a stream position and a decoded
				// distance.
				return new PostingSkipData(checked(this.bitPosition + bitPosition), this.postingIndex, this.previousOffset, this.previousWordOffset);
			}

			/// <summary>
			/// Gets the bit position this refers to.
			/// </summary>
			public Int64 BitPosition
			{
				get { return this.bitPosition; }
			}

			/// <summary>
			/// Gets the index into the posting list represented by this item.
			/// </summary>
			public Int32 PostingIndex
			{
				get { return this.postingIndex; }
			}

			/// <summary>
			/// Gets the offset at the position this entry points to.
			/// </summary>
			public Int32 PreviousOffset
			{
				get { return this.previousOffset; }
			}

			/// <summary>
			/// Gets the word offset at the position this entry points to.
			/// </summary>
			public Int32 PreviousWordOffset
			{
				get { return this.previousWordOffset; }
			}
		} // End structure PostingSkipData
	} // End structure SkipListPostingReaderImpl
}
