// Stand-in for WPF's PresentationCore, for tests under Mono only. It holds empty type shells that a
// tested non-UI path names, so that Mono can load that path; no rendering or other behaviour.
