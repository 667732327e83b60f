internal delegate nint _JniMarshal_PPIL_L(nint jnienv, nint klass, int p0, nint p1);
internal delegate void _JniMarshal_PPIL_V(nint jnienv, nint klass, int p0, nint p1);
internal delegate nint _JniMarshal_PPI_L(nint jnienv, nint klass, int p0);
internal delegate void _JniMarshal_PPI_V(nint jnienv, nint klass, int p0);
internal delegate nint _JniMarshal_PPJL_L(nint jnienv, nint klass, long p0, nint p1);
/// <summary>
/// Matches setupReportData's (J)Lorg/json/JSONObject; registration, with the JSONObject returned as
/// an nint handle.
/// </summary>
internal delegate nint _JniMarshal_PPJ_L(nint jnienv, nint klass, long p0);
internal delegate void _JniMarshal_PPJ_V(nint jnienv, nint klass, long p0);
internal delegate void _JniMarshal_PPLI_V(nint jnienv, nint klass, nint p0, int p1);
/// <summary>
/// Matches the (Ljava/io/File;I)Z signature registered for OnFileLock.
/// </summary>
internal delegate bool _JniMarshal_PPLI_Z(nint jnienv, nint klass, nint p0, int p1);
internal delegate void _JniMarshal_PPLLI_V(nint jnienv, nint klass, nint p0, nint p1, int p2);
internal delegate nint _JniMarshal_PPLLLL_L(nint jnienv, nint klass, nint p0, nint p1, nint p2, nint p3);
internal delegate void _JniMarshal_PPLLL_V(nint jnienv, nint klass, nint p0, nint p1, nint p2);
internal delegate int _JniMarshal_PPLL_I(nint jnienv, nint klass, nint p0, nint p1);
internal delegate void _JniMarshal_PPLL_V(nint jnienv, nint klass, nint p0, nint p1);
/// <summary>
/// Matches the two-string, bool-returning onPreProcessImprintKey registration.
/// </summary>
internal delegate bool _JniMarshal_PPLL_Z(nint jnienv, nint klass, nint p0, nint p1);
internal delegate nint _JniMarshal_PPL_L(nint jnienv, nint klass, nint p0);
internal delegate void _JniMarshal_PPL_V(nint jnienv, nint klass, nint p0);
internal delegate bool _JniMarshal_PPL_Z(nint jnienv, nint klass, nint p0);
internal delegate void _JniMarshal_PPZ_V(nint jnienv, nint klass, bool p0);
internal delegate bool _JniMarshal_PPZ_Z(nint jnienv, nint klass, bool p0);
internal delegate int _JniMarshal_PP_I(nint jnienv, nint klass);
internal delegate long _JniMarshal_PP_J(nint jnienv, nint klass);
internal delegate nint _JniMarshal_PP_L(nint jnienv, nint klass);
/// <summary>
/// Matches the ()V callbacks such as onAppPause.
/// </summary>
internal delegate void _JniMarshal_PP_V(nint jnienv, nint klass);
internal delegate bool _JniMarshal_PP_Z(nint jnienv, nint klass);
