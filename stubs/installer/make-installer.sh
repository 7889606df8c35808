#!/bin/sh
# Makes the file the update feed serves in place of the Inno Setup installer: a shell script that
# carries a build folder (a tar.gz after its __BUILD__ line) and, run as
#   <file> /VERYSILENT /SUPPRESSMSGBOXES /NORESTART /LOG="log file"
# unpacks that build over the install folder, writes its log and exits with tar's exit code
# (0 when installed).
# usage: make-installer.sh <new build folder> <install folder> <output file>
set -e
[ $# -eq 3 ] || { echo "usage: $0 <new build folder> <install folder> <output file>" >&2; exit 2; }
{
  cat <<HEAD
#!/bin/sh
dir='$2'
log=/dev/null
for a; do case \$a in /LOG=*) log=\${a#/LOG=}; log=\${log#\\"}; log=\${log%\\"} ;; esac; done
{
  echo "\$(date '+%F %T') Setup started: \$0 \$*"
  echo "\$(date '+%F %T') Installing into \$dir"
  tail -n +\$(awk '/^__BUILD__\$/ { print NR + 1; exit }' "\$0") "\$0" | tar -xzf - -C "\$dir"
  rc=\$?
  echo "\$(date '+%F %T') Installation process finished, exit code \$rc"
} >>"\$log" 2>&1
exit \$rc
__BUILD__
HEAD
  tar -czf - -C "$1" .
} > "$3"
chmod +x "$3"
