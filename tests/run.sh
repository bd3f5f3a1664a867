#!/usr/bin/env bash
# Builds the solution and runs every test under Mono and Xvfb; ends with a line "N passed, N failed".
set -u
cd "$(dirname "$0")/.."
export MONO_IOMAP=all MONO_ENV_OPTIONS=--debug
rm -rf tests/TestResults
xvfb-run -a -s "-screen 0 1280x1024x24" dotnet test PstTool.slnx --blame-hang-timeout 10m --logger "trx;LogFileName=result.trx" --results-directory tests/TestResults
status=$?
python3 - <<'PY' || status=1
import glob, re, sys
files = glob.glob('tests/TestResults/**/*.trx', recursive=True)
if not files:
    print('0 passed, 1 failed')
    sys.exit(1)
text = open(files[0], encoding='utf-8-sig').read()
counters = re.search(r'<Counters [^>]*', text).group(0)
count = lambda name: int(re.search(name + r'="(\d+)"', counters).group(1))
print('%d passed, %d failed' % (count('passed'), count('failed') + count('error') + count('timeout')))
sys.exit(0 if count('executed') > 0 else 1)
PY
exit $status
