// 并发访问时的状态Enum
public 	enum ParseStateEnum{
			/// <summary>
			/// First member, so an unset field of this type reads NotStart.
			/// </summary>
			NotStart,
			Parsing,
			ParsedWithError,
			Parsed
		}
