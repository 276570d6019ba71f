#!/bin/sh
# Stand-in for the Windows media player that NorraNia starts (wmplayer.exe): it plays
# nothing. It opens the movie it is given and prints one line naming it, its size in bytes
# and the second argument (/fullscreen). The path is taken as Mono takes it: the C: drive
# is the file system root and backslashes are separators.
movie=$(printf '%s' "$1" | sed -e 's/^[A-Za-z]://' -e 's/\\/\//g')
if ! size=$(wc -c 2>/dev/null < "$movie"); then
    echo "wmplayer stand-in: cannot open $movie" >&2
    exit 1
fi
echo "wmplayer stand-in: playing $movie, $size bytes, $2"
